// Plain stand-in for the Unity engine: SceneManager (scenes are built by the builders registered with EngineHost).
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1,
    }

    public static class SceneManager
    {
        // Takes effect at the start of the next frame.
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            EngineCore.QueueSceneLoad(sceneName, mode);
        }

        // The scene's objects are destroyed at the end of this frame.
        public static AsyncOperation UnloadSceneAsync(string sceneName) => EngineCore.UnloadScene(sceneName);
    }
}
