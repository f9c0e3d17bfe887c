/*
 * Stand-in for the Unity engine: random numbers, time, the pointer, the log, saved settings,
 * resources, coroutine waits and the inspector's text-area attribute.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        /// <summary>A float from min to max, both included.</summary>
        public static float Range(float min, float max) => min + (max - min) * generator.Next(0x1000001) / 0x1000000;

        /// <summary>A whole number from min up to, but not including, max.</summary>
        public static int Range(int min, int max) => generator.Next(min, max);
    }

    public static class Time
    {
        public static float timeScale = 1f;

        /// <summary>The frame's seconds times timeScale, set when the frame begins.</summary>
        public static float deltaTime { get; internal set; }
    }

    public static class Input
    {
        /// <summary>Host side: whether the mouse button or a touch is held down.</summary>
        public static bool held;
        public static Vector3 mousePosition;
        static bool heldBefore;
        static bool pressed;

        internal static void NextFrame()
        {
            pressed = held && !heldBefore;
            heldBefore = held;
        }

        public static bool GetMouseButtonDown(int button) => button == 0 && pressed;
        public static bool GetMouseButton(int button) => button == 0 && held;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out int value) ? value : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
    }

    /// <summary>The art and materials are not in the project: each path loads a blank placeholder.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (!loaded.TryGetValue(path, out var asset))
            {
                asset = (Object)Activator.CreateInstance(systemTypeInstance);
                asset.name = path;
                loaded[path] = asset;
            }
            return asset;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class TextAreaAttribute : Attribute { }
}
