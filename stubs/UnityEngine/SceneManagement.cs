// Stand-in for UnityEngine.SceneManagement: scene loads go to Engine, which builds the scene through the
// scene composition the host hands in (Engine.SceneBuilder), at the start of the next frame.
using UnityEngine;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name;

        public bool isLoaded { get { return name != null; } }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }

        public static void LoadScene(string sceneName, LoadSceneMode mode) { Engine.RequestLoad(sceneName, mode); }

        /// <summary>
        /// Does nothing in this stub, unlike Unity, which loads the scene at that build index.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) { }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return Engine.RequestLoad(sceneName, mode); }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            Engine.Unload(sceneName);
            // Done at once here, while Unity's unload finishes over later frames.
            return new AsyncOperation { isDone = true, progress = 1 };
        }

        public static bool UnloadScene(string sceneName)
        {
            Engine.Unload(sceneName);
            return true;
        }

        public static Scene GetActiveScene() { return new Scene { name = Engine.ActiveScene }; }

        public static int sceneCount { get { return System.Linq.Enumerable.Count(Engine.LoadedScenes); } }
    }
}
