// Stand-in for the engine's scene management (UnityEngine.SceneManagement): loading a scene
// destroys what was not kept and asks EngineHost.BuildScene for the new scene's objects.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        internal static string activeScene = "";
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => new Scene { name = activeScene };

        /// <summary>As in the engine, the scene is loaded at the start of the next frame.</summary>
        public static void LoadScene(string sceneName) => EngineHost.pendingScene = sceneName;

        public static AsyncOperation LoadSceneAsync(string sceneName) =>
            EngineHost.pendingAsync = new AsyncOperation { sceneName = sceneName };

        internal static void Loaded(string scene) => sceneLoaded?.Invoke(new Scene { name = scene }, LoadSceneMode.Single);
    }
}

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal string sceneName;
        /// <summary>While false, the loaded scene is held back.</summary>
        public bool allowSceneActivation = true;
        public bool isDone { get; internal set; }
    }
}
