// Stand-in for Unity's UnityEngine.SceneManagement (the engine is not rebuilt here): a scene is a list of root objects that
// the player stand-in builds by name; loading one empties the old scene (but for DontDestroyOnLoad objects) at the end of a frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
        public bool isLoaded { get { return true; } }
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        /// <summary>The scenes the player knows, by build index: each a name and the code that lays out its objects.</summary>
        public static readonly List<(string name, Action build)> Scenes = new List<(string, Action)>();
        static Scene active = new Scene { name = "", buildIndex = -1 };
        static AsyncOperation pending;
        static int pendingIndex;

        public static Scene GetActiveScene() { return active; }
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        static int IndexOf(string name)
        {
            int i = Scenes.FindIndex(s => s.name == name || System.IO.Path.GetFileNameWithoutExtension(s.name) == name);
            if (i < 0) throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
            return i;
        }

        /// <summary>Loads the scene now (the player's first scene, and tests).</summary>
        public static void LoadNow(int index)
        {
            GameObject.ClearScene(false);
            active = new Scene { name = Scenes[index].name, buildIndex = index };
            Scenes[index].build();
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }

        public static void LoadScene(string sceneName) { LoadSceneAsync(sceneName); }
        public static void LoadScene(int sceneBuildIndex) { LoadSceneAsync(sceneBuildIndex); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(IndexOf(sceneName)); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            pendingIndex = sceneBuildIndex;
            pending = new AsyncOperation { progressValue = 0.9f };
            return pending;
        }

        internal static void FinishLoad()
        {
            if (pending == null || !pending.allowSceneActivation) return;
            AsyncOperation op = pending;
            pending = null;
            LoadNow(pendingIndex);
            op.progressValue = 1f;
            op.doneValue = true;
        }
    }
}
