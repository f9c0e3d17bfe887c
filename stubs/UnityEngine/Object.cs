/*
 * Stand-in for the Unity engine: Object, GameObject and the components. Objects join the loaded
 * scene; Instantiate clones an object into it and Destroy takes one out.
 */
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static GameObject Instantiate(GameObject original) =>
            Instantiate(original, original.transform.position, original.transform.rotation);

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var clone = new GameObject(original.name + "(Clone)") { tag = original.tag };
            clone.SetActive(original.activeSelf);
            clone.components.Clear();
            foreach (var component in original.components)
            {
                clone.components.Add(component.CloneFor(clone));
            }
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            return clone;
        }

        /// <summary>
        /// Takes a GameObject out of the scene at once and does nothing for a component, unlike
        /// Unity, which destroys either kind after the current frame's updates.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                Engine.Leave(gameObject);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            ((target as Component)?.gameObject ?? (GameObject)target).kept = true;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene;
        internal bool kept;
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.Join(this);
        }

        public GameObject gameObject => this;
        public Transform transform => (Transform)components[0];
        public bool activeSelf { get; private set; } = true;

        /// <summary>
        /// Only the flag changes: unlike Unity, no OnEnable or OnDisable message is sent.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public bool CompareTag(string tag) => this.tag == tag;

        public T GetComponent<T>() where T : class
        {
            foreach (var component in components)
            {
                if (component is T found)
                    return found;
            }
            return null;
        }

        /// <summary>Host side: what the scene file or the inspector would attach.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            // Unity would call Awake on the new script here; this stub does not.
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public static GameObject Find(string name)
        {
            foreach (var gameObject in Engine.scene)
            {
                if (gameObject.activeSelf && gameObject.name == name)
                    return gameObject;
            }
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();

        internal virtual Component CloneFor(GameObject owner)
        {
            var clone = (Component)MemberwiseClone();
            clone.gameObject = owner;
            return clone;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        internal override Component CloneFor(GameObject owner)
        {
            var clone = (MonoBehaviour)base.CloneFor(owner);
            clone.started = false;
            return clone;
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;

        public void Translate(Vector3 translation) => position += translation;

        public void Rotate(Vector3 eulers)
        {
            var angles = rotation.eulerAngles + eulers;
            rotation = Quaternion.Euler(angles.x, angles.y, angles.z);
        }
    }

    public class Rigidbody : Component { }

    public class Collider : Component { }

    public class Renderer : Component
    {
        /// <summary>
        /// A plain field, unlike Unity, whose material getter hands back an instance copied for
        /// this renderer.
        /// </summary>
        public Material material;
    }

    public class Material : Object { }

    public class AudioClip : Object { }

    /// <summary>There is no sound device: Play writes a line naming the source and its clip.</summary>
    public class AudioSource : Component
    {
        public AudioClip clip;

        public void Play() => Debug.Log(gameObject.name + " plays " + clip?.name);
    }

    public class ParticleSystem : Component
    {
        /// <summary>The object that the particles are hitting, while Engine.Spray reports it.</summary>
        internal GameObject hit;

        public bool isPlaying { get; private set; } = true;

        public void Stop() => isPlaying = false;

        public int GetCollisionEvents(GameObject other, List<ParticleCollisionEvent> collisionEvents)
        {
            collisionEvents.Clear();
            if (other == hit)
                collisionEvents.Add(new ParticleCollisionEvent { colliderComponent = other.GetComponent<Collider>() });
            return collisionEvents.Count;
        }
    }

    public struct ParticleCollisionEvent
    {
        public Component colliderComponent { get; internal set; }
    }
}
