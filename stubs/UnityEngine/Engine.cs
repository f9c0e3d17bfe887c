/*
 * Stand-in for the Unity engine: the host's loop. Frame calls the scripts' Start, FixedUpdate,
 * Update, coroutine steps and LateUpdate on the scene's active objects; Touch and Spray report the
 * contacts that Unity's physics and particle systems would.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        /// <summary>False until the first scene loads: objects made before it are prefabs.</summary>
        static bool loaded;
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        class Coroutine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public float wait;
        }

        /// <summary>Host side: the objects in the scene, kept ones included.</summary>
        public static IReadOnlyList<GameObject> Objects => scene;

        internal static void Join(GameObject gameObject)
        {
            gameObject.inScene = loaded;
            if (loaded)
                scene.Add(gameObject);
        }

        internal static void Leave(GameObject gameObject)
        {
            gameObject.inScene = false;
            scene.Remove(gameObject);
        }

        internal static void Unload()
        {
            loaded = true;
            foreach (var gameObject in scene.Where(gameObject => !gameObject.kept).ToList())
                Leave(gameObject);
        }

        public static void Frame(float seconds = 0.02f)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Input.NextFrame();
            var objects = scene.Where(gameObject => gameObject.activeSelf).ToList();
            var waiting = coroutines.ToList();
            foreach (var behaviour in Behaviours(objects))
            {
                if (behaviour.started)
                    continue;
                behaviour.started = true;
                if (Call(behaviour, "Start") is IEnumerator steps)
                    Resume(new Coroutine { owner = behaviour, steps = steps });
            }
            Send(objects, "FixedUpdate");
            Send(objects, "Update");
            foreach (var coroutine in waiting)
            {
                if (!Live(coroutine.owner.gameObject))
                    coroutines.Remove(coroutine);
                else if ((coroutine.wait -= Time.deltaTime) <= 0f)
                    Resume(coroutine);
            }
            Send(objects, "LateUpdate");
        }

        /// <summary>A trigger contact: each active side gets OnTriggerEnter with the other's Collider.</summary>
        public static void Touch(GameObject a, GameObject b)
        {
            Send(new[] { a }, "OnTriggerEnter", b.GetComponent<Collider>());
            Send(new[] { b }, "OnTriggerEnter", a.GetComponent<Collider>());
        }

        /// <summary>The particles hit other: recorded for GetCollisionEvents, then OnParticleCollision.</summary>
        public static void Spray(ParticleSystem particles, GameObject other)
        {
            particles.hit = other;
            Send(new[] { particles.gameObject }, "OnParticleCollision", other);
            particles.hit = null;
        }

        static bool Live(GameObject gameObject) => gameObject.inScene && gameObject.activeSelf;

        /// <summary>Each behaviour of objects whose object is still live when its turn comes.</summary>
        static IEnumerable<MonoBehaviour> Behaviours(IEnumerable<GameObject> objects)
        {
            foreach (var gameObject in objects)
            {
                foreach (var behaviour in gameObject.components.OfType<MonoBehaviour>().ToList())
                {
                    if (Live(gameObject))
                        yield return behaviour;
                }
            }
        }

        static void Send(IEnumerable<GameObject> objects, string message, params object[] args)
        {
            foreach (var behaviour in Behaviours(objects))
                Call(behaviour, message, args);
        }

        /// <summary>The scripts' messages are private, so they are found by name.</summary>
        static object Call(MonoBehaviour behaviour, string message, params object[] args)
        {
            var key = (behaviour.GetType(), message);
            if (!methods.TryGetValue(key, out var method))
                methods[key] = method = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return method?.Invoke(behaviour, args);
        }

        static void Resume(Coroutine coroutine)
        {
            if (!coroutine.steps.MoveNext())
            {
                coroutines.Remove(coroutine);
                return;
            }
            coroutine.wait = (coroutine.steps.Current as WaitForSeconds)?.seconds ?? 0f;
            if (!coroutines.Contains(coroutine))
                coroutines.Add(coroutine);
        }
    }
}
