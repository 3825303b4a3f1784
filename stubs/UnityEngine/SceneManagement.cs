// Stands in for the Unity engine (no Unity here): UnityEngine.SceneManagement — a scene is a set of root objects.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal string sceneName;
        internal int index;
        public string name { get { return sceneName; } }
    }

    public static class SceneManager
    {
        static Scene active = new Scene { sceneName = "", index = 0 };
        static readonly List<(Scene scene, LoadSceneMode mode, AsyncOperation op)> pending = new List<(Scene, LoadSceneMode, AsyncOperation)>();

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        public static Scene GetActiveScene() { return active; }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { Queue(new Scene { sceneName = sceneName, index = -1 }, mode); }
        public static void LoadScene(int sceneBuildIndex) { Queue(new Scene { sceneName = "Scene" + sceneBuildIndex, index = sceneBuildIndex }, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return Queue(new Scene { sceneName = sceneName, index = -1 }, mode); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return Queue(new Scene { sceneName = "Scene" + sceneBuildIndex, index = sceneBuildIndex }, LoadSceneMode.Single); }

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
                Scene old = active;
                if (p.mode == LoadSceneMode.Single)
                {
                    foreach (GameObject go in EngineLoop.AllObjects())
                        if (go && go.transform.parent == null && !go.keepOnLoad) go.DestroyNow();
                    if (sceneUnloaded != null) EngineLoop.Safe(() => sceneUnloaded(old));
                    active = p.scene;
                    if (activeSceneChanged != null) EngineLoop.Safe(() => activeSceneChanged(old, active));
                }
                if (sceneLoaded != null) EngineLoop.Safe(() => sceneLoaded(p.scene, p.mode));
                p.op.Finish();
            }
        }
    }
}
