// Stands in for the Unity engine (no Unity here): MonoBehaviour life cycle, Invoke, coroutines and the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, onEnabledCalled;

        public override bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (value == enabledFlag || destroyed) return;
                enabledFlag = value;
                if (go == null || !go.activeInHierarchy) return;
                if (value) { if (!onEnabledCalled) { onEnabledCalled = true; LifeCycle.Call(this, "OnEnable"); } }
                else if (onEnabledCalled) { onEnabledCalled = false; LifeCycle.Call(this, "OnDisable"); }
            }
        }

        internal void Activate()
        {
            if (!awoken) { awoken = true; LifeCycle.Call(this, "Awake"); }
            if (enabledFlag && !onEnabledCalled && !destroyed && go.activeInHierarchy) { onEnabledCalled = true; LifeCycle.Call(this, "OnEnable"); }
        }
        internal void Deactivate()
        {
            if (onEnabledCalled) { onEnabledCalled = false; LifeCycle.Call(this, "OnDisable"); }
            EngineLoop.StopCoroutines(this, null);
        }
        internal void Teardown()
        {
            Deactivate();
            EngineLoop.CancelInvokes(this, null);
            if (awoken) LifeCycle.Call(this, "OnDestroy");
            destroyed = true;
        }

        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (go == null || !go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return EngineLoop.Start(this, routine, null);
        }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = LifeCycle.Find(GetType(), methodName, value != null);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            var e = (IEnumerator)m.Invoke(this, value != null ? new[] { value } : null);
            // On an inactive object this returns null without logging anything, unlike Unity,
            // which logs the same inactive-object error as the IEnumerator overload.
            if (go == null || !go.activeInHierarchy) return null;
            return EngineLoop.Start(this, e, methodName);
        }
        public void StopCoroutine(IEnumerator routine) { if (routine != null) EngineLoop.StopCoroutines(this, c => c.Root == routine); }
        public void StopCoroutine(Coroutine routine) { if (routine != null) EngineLoop.StopCoroutines(this, c => c == routine); }
        public void StopCoroutine(string methodName) { EngineLoop.StopCoroutines(this, c => c.MethodName == methodName); }
        public void StopAllCoroutines() { EngineLoop.StopCoroutines(this, null); }

        public void Invoke(string methodName, float time) { EngineLoop.AddInvoke(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { EngineLoop.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke() { EngineLoop.CancelInvokes(this, null); }
        public void CancelInvoke(string methodName) { EngineLoop.CancelInvokes(this, methodName); }
    }

    static class LifeCycle
    {
        static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo Find(Type type, string name, bool oneArg)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == (oneArg ? 1 : 0)) return m;
            return null;
        }

        internal static MethodInfo Get(Type type, string name)
        {
            lock (cache)
            {
                if (!cache.TryGetValue((type, name), out MethodInfo m)) cache[(type, name)] = m = Find(type, name, false);
                return m;
            }
        }

        internal static bool Has(MonoBehaviour mb, string name) { return Get(mb.GetType(), name) != null; }

        internal static void Call(MonoBehaviour mb, string name)
        {
            MethodInfo m = Get(mb.GetType(), name);
            if (m == null) return;
            object r = Run(m, mb, null);
            if (r is IEnumerator e && mb.go != null && mb.go.activeInHierarchy && !mb.destroyed) EngineLoop.Start(mb, e, name);
        }

        internal static object Run(MethodInfo m, object target, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); return null; }
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour Owner;
        internal readonly IEnumerator Root;
        internal readonly string MethodName;
        internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
        internal object Wait;
        internal bool Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator root, string methodName)
        {
            Owner = owner; Root = root; MethodName = methodName;
            Stack.Push(root);
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;
        public WaitForSeconds(float seconds) { Seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool done;
        internal float prog;
        public bool isDone { get { return done; } }
        public float progress { get { return done ? 1f : prog; } }
        public bool allowSceneActivation { get; set; } = true;
        public event Action<AsyncOperation> completed;
        internal void Finish()
        {
            if (done) return;
            done = true; prog = 1f;
            if (completed != null) EngineLoop.Safe(() => completed(this));
        }
    }

    // The stand-in's own hook (not a Unity name): the one frame loop that a player program drives.
    // A player builds its boot objects (new GameObject(..).AddComponent<T>(), Awake/OnEnable run at once),
    // then calls Tick(secondsSinceLastFrame) once a frame until QuitRequested.
    public static class EngineLoop
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<AsyncOperation> pendingOps = new List<AsyncOperation>();
        static string resourceRoot;

        sealed class InvokeEntry { public MonoBehaviour Target; public string Method; public float At; public float Repeat; }

        // The game's res folder: the nearest one from the working directory up.
        public static string ResourceRoot
        {
            get
            {
                if (resourceRoot != null) return resourceRoot;
                for (string d = System.IO.Directory.GetCurrentDirectory(); d != null; d = System.IO.Path.GetDirectoryName(d))
                    if (System.IO.Directory.Exists(System.IO.Path.Combine(d, "res"))) return resourceRoot = System.IO.Path.Combine(d, "res");
                return resourceRoot = System.IO.Path.Combine(System.IO.Directory.GetCurrentDirectory(), "res");
            }
        }

        // Set by Application.Quit: the player program ends its loop when it sees it.
        public static bool QuitRequested { get; internal set; }

        // Calls a no-argument message (e.g. OnApplicationPause's kin) on every live behaviour.
        internal static void Broadcast(string method)
        {
            foreach (MonoBehaviour mb in Behaviours()) if (!mb.destroyed && mb.awoken) LifeCycle.Call(mb, method);
        }

        // An engine callback that throws is logged, as the engine does, and the frame goes on.
        internal static void Safe(Action call)
        {
            try { call(); }
            catch (Exception ex) { Debug.LogException(ex); }
        }

        internal static void Register(GameObject go) { lock (objects) objects.Add(go); }
        internal static void Unregister(GameObject go) { lock (objects) objects.Remove(go); }
        internal static GameObject[] AllObjects() { lock (objects) return objects.ToArray(); }

        internal static void QueueDestroy(Object obj, float delay) { destroyQueue.Add((obj, Time.time + delay)); }
        internal static void AddPending(AsyncOperation op) { pendingOps.Add(op); }

        // Runs one frame: Start, FixedUpdate, Update, Invoke, coroutines, animation events, LateUpdate, the cameras' render, end-of-frame waits, destroys.
        public static void Tick(float deltaTime)
        {
            Time.Advance(deltaTime);
            MonoBehaviour[] live = Behaviours();
            foreach (MonoBehaviour mb in live)
                if (!mb.started && mb.isActiveAndEnabled) { mb.started = true; LifeCycle.Call(mb, "Start"); }
            live = Behaviours();
            // FixedUpdate runs exactly once per Tick here, however long the frame was, whereas
            // Unity runs it zero or more times a frame on a fixed timestep.
            foreach (MonoBehaviour mb in live) if (mb.started && mb.isActiveAndEnabled && LifeCycle.Has(mb, "FixedUpdate")) LifeCycle.Call(mb, "FixedUpdate");
            StepCoroutines(w => w is WaitForFixedUpdate);
            foreach (MonoBehaviour mb in live) if (mb.started && mb.isActiveAndEnabled && LifeCycle.Has(mb, "Update")) LifeCycle.Call(mb, "Update");
            RunInvokes();
            AI.NavMeshAgent.StepAll(Time.deltaTime);
            // Every queued operation completes in the very next Tick, however much work it stands
            // for, whereas in Unity an asynchronous operation finishes only when its loading is
            // done, which may take several frames.
            foreach (AsyncOperation op in pendingOps.ToArray()) { pendingOps.Remove(op); op.Finish(); }
            StepCoroutines(w => w == null || (w is WaitForSeconds ws && Time.time >= ws.Seconds) || (w is Coroutine c && c.Done) || (w is AsyncOperation ao && ao.isDone));
            foreach (GameObject go in AllObjects())
                foreach (Component c in go.components.ToArray())
                    if (c is Animator an && an.isActiveAndEnabled) Safe(an.SendEvents);
            foreach (MonoBehaviour mb in live) if (mb.started && mb.isActiveAndEnabled && LifeCycle.Has(mb, "LateUpdate")) LifeCycle.Call(mb, "LateUpdate");
            Camera.RenderAll();
            StepCoroutines(w => w is WaitForEndOfFrame);
            SceneManagement.SceneManager.RunPendingLoads();
            // Queued destroys are carried out at the very end of the Tick, after the cameras
            // render, whereas Unity carries out a Destroy after the Update loop and before
            // rendering.
            foreach (var d in destroyQueue.ToArray())
                if (d.at <= Time.time) { destroyQueue.Remove(d); if (d.obj) d.obj.DestroyNow(); }
        }

        static MonoBehaviour[] Behaviours()
        {
            var l = new List<MonoBehaviour>();
            foreach (GameObject go in AllObjects())
                foreach (Component c in go.components) if (c is MonoBehaviour mb) l.Add(mb);
            return l.ToArray();
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var c = new Coroutine(owner, routine, methodName);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void StepCoroutines(Predicate<object> ready)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.Done || !ready(c.Wait)) continue;
                Step(c);
            }
        }

        static void Step(Coroutine c)
        {
            while (!c.Done)
            {
                if (c.Owner.destroyed || c.Owner.go == null || !c.Owner.go.activeInHierarchy) { End(c); return; }
                IEnumerator top = c.Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); End(c); return; }
                if (!more)
                {
                    c.Stack.Pop();
                    if (c.Stack.Count == 0) { End(c); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { c.Stack.Push(nested); continue; }
                if (y is WaitForSeconds ws) y = new WaitForSeconds(Time.time + ws.Seconds);
                c.Wait = y is YieldInstruction ? y : null; // any other value waits one frame
                if (y is Coroutine other && other.Done) continue;
                if (y is AsyncOperation op && op.isDone) { c.Wait = null; }
                return;
            }
        }

        static void End(Coroutine c)
        {
            c.Done = true;
            coroutines.Remove(c);
            foreach (Coroutine w in coroutines.ToArray()) if (w.Wait == c && !w.Done) Step(w);
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (c.Owner == (object)owner && (which == null || which(c))) End(c);
        }

        internal static void AddInvoke(MonoBehaviour mb, string method, float time, float repeat)
        {
            invokes.Add(new InvokeEntry { Target = mb, Method = method, At = Time.time + time, Repeat = repeat });
        }
        internal static void CancelInvokes(MonoBehaviour mb, string method) { invokes.RemoveAll(i => i.Target == (object)mb && (method == null || i.Method == method)); }

        static void RunInvokes()
        {
            foreach (InvokeEntry i in invokes.ToArray())
            {
                if (!invokes.Contains(i) || i.At > Time.time) continue;
                if (i.Target.destroyed) { invokes.Remove(i); continue; }
                if (i.Repeat > 0f) i.At += i.Repeat; else invokes.Remove(i);
                if (i.Target.go == null || !i.Target.go.activeInHierarchy) continue;
                MethodInfo m = LifeCycle.Get(i.Target.GetType(), i.Method);
                if (m == null) Debug.LogError("Trying to Invoke method: " + i.Target.GetType().Name + "." + i.Method + " couldn't be called.");
                else LifeCycle.Run(m, i.Target, null);
            }
        }
    }
}
