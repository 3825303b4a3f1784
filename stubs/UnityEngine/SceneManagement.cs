// Stands in for the Unity engine (no Unity here): UnityEngine.SceneManagement — a scene is a set of root objects.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal string sceneName;
        public string name { get { return sceneName; } }
    }

    public static class SceneManager
    {
        static Scene active = new Scene { sceneName = "" };
        static readonly List<(Scene scene, LoadSceneMode mode, AsyncOperation op)> pending = new List<(Scene, LoadSceneMode, AsyncOperation)>();

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return active; }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        /// <summary>
        /// Queues any name unchecked, where Unity logs an error and returns null for a scene not in
        /// the build settings; nothing loads until RunPendingLoads runs.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return Queue(new Scene { sceneName = sceneName }, mode); }

        static AsyncOperation Queue(Scene scene, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            pending.Add((scene, mode, op));
            return op;
        }

        internal static void RunPendingLoads()
        {
            foreach (var p in pending.ToArray())
            {
                if (!p.op.allowSceneActivation) { p.op.prog = 0.9f; continue; }
                pending.Remove(p);
                if (p.mode == LoadSceneMode.Single)
                {
                    foreach (GameObject go in EngineLoop.AllObjects())
                        if (go && go.transform.parent == null && !go.keepOnLoad) go.DestroyNow();
                    active = p.scene;
                }
                if (sceneLoaded != null) EngineLoop.Safe(() => sceneLoaded(p.scene, p.mode));
                p.op.Finish();
            }
        }
    }
}
