/*
 * Stand-in for the Unity engine: vectors, and rotations kept as Euler angles in degrees.
 */
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public Vector3 normalized
        {
            get
            {
                float magnitude = MathF.Sqrt(x * x + y * y + z * z);
                return magnitude > 0f ? this * (1f / magnitude) : new Vector3();
            }
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);

        public static Vector2 ClampMagnitude(Vector2 vector, float maxLength)
        {
            float magnitude = MathF.Sqrt(vector.x * vector.x + vector.y * vector.y);
            if (magnitude <= maxLength)
                return vector;
            return new Vector2(vector.x * maxLength / magnitude, vector.y * maxLength / magnitude);
        }
    }

    /// <summary>
    /// Rotations are kept as raw Euler degrees and added component by component, unlike Unity,
    /// whose Quaternion holds x, y, z and w and whose eulerAngles come back wrapped into 0 to 360.
    /// </summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Quaternion identity => new Quaternion();

        public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x, y, z) };

        /// <summary>Faces along forward: pitch from its height, yaw from its x and z; zero gives identity.</summary>
        public static Quaternion LookRotation(Vector3 forward)
        {
            float length = MathF.Sqrt(forward.x * forward.x + forward.y * forward.y + forward.z * forward.z);
            if (length == 0f)
                return identity;
            const float degrees = 180f / MathF.PI;
            return Euler(-MathF.Asin(forward.y / length) * degrees, MathF.Atan2(forward.x, forward.z) * degrees, 0f);
        }
    }
}
