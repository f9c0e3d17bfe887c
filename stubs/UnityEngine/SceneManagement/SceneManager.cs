/*
 * Stand-in for the Unity engine's scene loading: the host registers each scene's build in build
 * order; loading one drops every object that DontDestroyOnLoad did not keep, then runs its build.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly List<Scene> scenes = new List<Scene>();
        static readonly List<Action> builds = new List<Action>();
        static Scene active;

        /// <summary>Host side: adds a scene to the build order.</summary>
        public static void AddScene(string name, Action build)
        {
            scenes.Add(new Scene { name = name });
            builds.Add(build);
        }

        public static Scene GetActiveScene() => active;
        public static void LoadScene(string sceneName) => LoadScene(scenes.FindIndex(scene => scene.name == sceneName));

        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.Unload();
            active = scenes[sceneBuildIndex];
            builds[sceneBuildIndex]();
        }
    }
}
