// Plain stand-in for the Unity engine: the host's side (what the engine does itself on a phone: frames, scenes,
// prefabs, keys, quitting), for the example program and the tests.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class EngineHost
    {
        public const float FrameTime = 1f / 30f;

        private static bool s_Quit;

        public static bool QuitRequested { get; internal set; }

        public static event Action FrameStarted;

        public static event Action ResetDone;

        // Destroys everything at once (no messages), forgets scenes, builders and prefabs, puts time back to 0 and
        // reloads PlayerPrefs from the file.
        public static void Reset()
        {
            EngineCore.Reset();
            QuitRequested = false;
            s_Quit = false;
            PlayerPrefs.Reload();
            ResetDone?.Invoke();
        }

        // SceneManager.LoadScene(name) runs build in loading mode: objects made get Awake/OnEnable after it returns.
        public static void RegisterScene(string name, Action build)
        {
            EngineCore.SceneBuilders[name] = build;
        }

        // Resources.Load(resourcePath) returns the object build makes, built lazily once in asset mode.
        public static void RegisterPrefab(string resourcePath, Func<GameObject> build)
        {
            EngineCore.PrefabBuilders[resourcePath] = build;
            EngineCore.ResourceCache.Remove(resourcePath);
        }

        public static void Frame()
        {
            EngineCore.Frame();
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                EngineCore.Frame();
            }
        }

        // As many frames as fit in that many unscaled seconds.
        public static void Run(float seconds)
        {
            Frames((int)Math.Ceiling(seconds / FrameTime - 1e-4));
        }

        // Down (GetKeyDown, GetKey) during the next frame, up (GetKeyUp) during the one after.
        public static void PressKey(KeyCode key)
        {
            Input.Press(key);
        }

        // OnApplicationQuit on every live MonoBehaviour, then PlayerPrefs.Save(); once until the next Reset.
        public static void Quit()
        {
            if (s_Quit)
            {
                return;
            }
            s_Quit = true;
            EngineCore.Quit();
        }

        public static List<GameObject> RootObjects() => EngineCore.LiveRoots();

        internal static void RaiseFrameStarted()
        {
            FrameStarted?.Invoke();
        }
    }
}
