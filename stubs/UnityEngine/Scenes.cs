// Stand-in for UnityEngine.SceneManagement: a scene is a builder registered under its name and
// built on the frame after LoadSceneAsync, once every object not kept by DontDestroyOnLoad is gone.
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
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static string activeScene = "";
        static string pending;
        static AsyncOperation pendingOperation;

        public static void Register(string sceneName, Action build) { builders[sceneName] = build; }

        public static Scene GetActiveScene() { return new Scene { name = activeScene }; }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            pending = sceneName;
            pendingOperation = new AsyncOperation();
            return pendingOperation;
        }

        internal static void LoadPending()
        {
            if (pending == null) return;
            string sceneName = pending;
            AsyncOperation op = pendingOperation;
            pending = null;
            // Unity gives null for an unknown name at once; here it only logs a frame later, never
            // finishing.
            if (!builders.TryGetValue(sceneName, out Action build))
            {
                Debug.Log("Scene '" + sceneName + "' couldn't be loaded");
                return;
            }
            Engine.UnloadScene();
            activeScene = sceneName;
            Debug.Log("Scene " + sceneName);
            Engine.Build(() => { build(); return null; });
            op.isDone = true;
        }
    }
}
