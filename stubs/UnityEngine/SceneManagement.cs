// Stand-in for Unity's SceneManager: the host registers each scene as a builder, in build order.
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
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static int active = -1;
        static int pending = -1;

        /// <summary>Registers the next scene of the build order under that name.</summary>
        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;

        public static void LoadScene(string sceneName) => pending = scenes.FindIndex(s => s.name == sceneName);

        public static Scene GetActiveScene() => new Scene { name = active < 0 ? "" : scenes[active].name };

        /// <summary>Every object not kept by DontDestroyOnLoad goes, then the scene is built and awoken.</summary>
        internal static void ApplyPending()
        {
            if (pending < 0) return;
            active = pending;
            pending = -1;
            Host.DestroyScene();
            Host.Build(scenes[active].build);
        }

        internal static void Clear()
        {
            scenes.Clear();
            active = pending = -1;
        }
    }
}
