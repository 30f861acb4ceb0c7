// Stand-in for Unity's scene loading. The scene files are not rebuilt: the host registers a
// builder per scene name (RegisterScene is not Unity API), and LoadScene runs it.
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
        private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        private static Scene activeScene;
        private static string pending;

        public static void RegisterScene(string name, Action builder) { builders[name] = builder; }

        public static Scene GetActiveScene() { return activeScene; }

        /// <summary>
        /// Destroys every object not kept by DontDestroyOnLoad and builds the named scene; during a
        /// frame this happens once the frame has ended. Static fields stay, as in Unity.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            pending = sceneName;
            if (!Engine.inFrame)
                LoadPending();
        }

        internal static void LoadPending()
        {
            if (pending == null)
                return;
            string sceneName = pending;
            pending = null;
            foreach (GameObject go in Engine.gameObjects.ToArray())
            {
                if (go && go.transform.parent == null && !go.keptOnLoad)
                    Engine.DestroyNow(go);
            }
            activeScene = new Scene { name = sceneName };
            Engine.deferAwake = true;
            builders[sceneName]();
            Engine.AwakenAll();
        }
    }
}
