// Stands in for the Unity engine (no Unity here): physics, audio, animation, particles, GUI — plain holders
// that keep the values set on them and give neutral answers (nothing collides, nothing sounds, nothing moves).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type) { var o = (ScriptableObject)Activator.CreateInstance(type, true); o.name = type.Name; return o; }
    }

    public struct Ray
    {
        Vector3 o, d;
        public Ray(Vector3 origin, Vector3 direction) { o = origin; d = direction.normalized; }
        public Vector3 origin { get { return o; } set { o = value; } }
        public Vector3 direction { get { return d; } set { d = value.normalized; } }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
    }

    public struct LayerMask
    {
        int mask;
        public int value { get { return mask; } set { mask = value; } }
        public static implicit operator int(LayerMask m) { return m.mask; }
        public static implicit operator LayerMask(int i) { return new LayerMask { mask = i }; }
        // The engine's own layers, then the project's: each new name asked for takes the next user layer (8 to 31).
        static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            lock (names)
            {
                // Unlike Unity, which gives -1 for any name not set up in the project's layers, an
                // unknown name is handed a layer here, so the call fails only once all 32 names
                // are taken. GetMask therefore sets a bit for every non-empty name it gets, where
                // Unity's skips names that are not defined.
                int i = names.IndexOf(layerName);
                if (i < 0 && names.Count < 32) { names.Add(layerName); i = names.Count - 1; }
                return i;
            }
        }
        public static int GetMask(params string[] layerNames)
        {
            int m = 0;
            foreach (string n in layerNames) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; }
            return m;
        }
    }

    /// <summary>
    /// Acceleration takes the value 1 here, the same as Impulse, so the two compare equal; in Unity
    /// Acceleration is 5.
    /// </summary>
    public enum ForceMode { Force, Acceleration, Impulse = 1, VelocityChange = 2 }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) { hitInfo = new RaycastHit(); return false; }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) { hitInfo = new RaycastHit(); return false; }
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) { hitInfo = new RaycastHit(); return false; }
        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask) { return new Collider[0]; }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
    }
    public class BoxCollider : Collider { public Vector3 center { get; set; } public Vector3 size { get; set; } = Vector3.one; }
    public class SphereCollider : Collider { public float radius { get; set; } = 0.5f; }
    public class CapsuleCollider : Collider { public Vector3 center { get; set; } public float radius { get; set; } = 0.5f; public float height { get; set; } = 2f; }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public bool isKinematic { get; set; }
        public void AddForce(Vector3 force, ForceMode mode) { }
        public void AddTorque(Vector3 torque, ForceMode mode) { }
    }

    // Audio: nothing sounds; a source keeps its clip and settings and plays for the clip's length.
    public sealed class AudioClip : Object
    {
        public float length { get; set; }
    }
    public enum AudioRolloffMode { Logarithmic, Linear, Custom }

    public sealed class AudioSource : Behaviour
    {
        float startedAt = -1f;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public float spatialBlend { get; set; }
        public bool spatialize { get; set; }
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public AudioRolloffMode rolloffMode { get; set; }
        /// <summary>
        /// Unlike Unity, setting time on a stopped source that has a clip can mark it playing from
        /// that point. A looping source's time also keeps growing past the clip's length instead of
        /// wrapping back to zero.
        /// </summary>
        public float time { get { return isPlaying ? Time.time - startedAt : 0f; } set { startedAt = Time.time - value; } }
        public bool isPlaying { get { return startedAt >= 0f && clip != null && (loop || Time.time - startedAt < clip.length); } }
        public void Play() { startedAt = Time.time; }
        public void Stop() { startedAt = -1f; }
    }
    public sealed class AudioListener : Behaviour { }

    // Animation: clips do not move anything; an Animator keeps parameters and the state that was asked for, and a
    // playing clip's events are sent to the component's GameObject when the state's time passes them (EngineLoop.Tick).
    public enum AnimatorCullingMode { AlwaysAnimate, CullUpdateTransforms, CullCompletely }

    public sealed class AnimationClip : Object
    {
        public float length { get; set; }
        public AnimationEvent[] events { get; set; } = new AnimationEvent[0];

        // Sends the events whose time lies in (from, to]: a state just started has from below zero.
        internal void SendEvents(GameObject go, float from, float to)
        {
            if (events == null) return;
            foreach (AnimationEvent e in events)
                if (e != null && e.time > from && e.time <= to)
                {
                    if (e.stringParameter != null) go.SendMessage(e.functionName, e.stringParameter);
                    else go.SendMessage(e.functionName);
                }
        }
    }

    public sealed class AnimationEvent
    {
        public string functionName { get; set; }
        public float time { get; set; }
        public string stringParameter { get; set; }
    }

    // The legacy Animation component: nothing gives it clips (no view holds one), so Play finds none.
    public sealed class Animation : Behaviour
    {
        public bool Play(string animation) { return false; }
        public void Stop() { }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }

    public struct AnimatorStateInfo
    {
        internal int hash;
        public float normalizedTime { get; internal set; }
        public float length { get; internal set; }
        public float speed { get; internal set; }
        public int fullPathHash { get { return hash; } }
        public int tagHash { get; internal set; }
        public bool IsName(string name) { return Animator.StringToHash(name) == hash || Animator.StringToHash(name.Substring(name.LastIndexOf('.') + 1)) == hash; }
        public bool IsTag(string tag) { return Animator.StringToHash(tag) == tagHash; }
    }
    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }
    public sealed class AnimatorControllerParameter
    {
        public string name { get; set; }
        public AnimatorControllerParameterType type { get; set; }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<int, object> paramValues = new Dictionary<int, object>();
        readonly Dictionary<int, (int hash, float start)> current = new Dictionary<int, (int, float)>();
        readonly Dictionary<int, float> sent = new Dictionary<int, float>();
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        // The controller's declared parameters: none are known without the controller asset.
        public AnimatorControllerParameter[] parameters { get { return new AnimatorControllerParameter[0]; } }
        public float speed { get; set; } = 1f;
        public AnimatorCullingMode cullingMode { get; set; }

        public static int StringToHash(string name)
        {
            uint h = 2166136261;
            foreach (char c in name ?? "") { h ^= c; h *= 16777619; }
            return (int)h;
        }

        public void SetFloat(string name, float value) { paramValues[StringToHash(name)] = value; }
        public void SetFloat(int id, float value) { paramValues[id] = value; }
        public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
        public float GetFloat(int id) { return paramValues.TryGetValue(id, out object v) && v is float f ? f : 0f; }
        public void SetInteger(string name, int value) { paramValues[StringToHash(name)] = value; }
        public void SetBool(string name, bool value) { paramValues[StringToHash(name)] = value; }
        // A trigger that names one of the controller's clips (a transition from any state on that trigger) plays
        // that state and is used up; any other trigger stays set.
        public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
        public void SetTrigger(int id) { if (Clip(id) != null) Play(id, 0, 0f); else paramValues[id] = true; }
        public void ResetTrigger(string name) { paramValues.Remove(StringToHash(name)); }
        public void ResetTrigger(int id) { paramValues.Remove(id); }

        public void Play(string stateName, int layer, float normalizedTime) { Play(StringToHash(stateName), layer, normalizedTime); }
        public void Play(int stateNameHash) { Play(stateNameHash, -1, 0f); }
        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            // A state the controller does not hold is not found: the animator stays where it is.
            if (runtimeAnimatorController != null && Clip(stateNameHash) == null) return;
            float n = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
            current[Math.Max(0, layer)] = (stateNameHash, Time.time - n * StateLength(stateNameHash) / (speed != 0f ? speed : 1f));
            sent[Math.Max(0, layer)] = -1f;
        }
        AnimationClip Clip(int hash)
        {
            if (runtimeAnimatorController != null)
                foreach (AnimationClip c in runtimeAnimatorController.animationClips)
                    if (c != null && StringToHash(c.name) == hash) return c;
            return null;
        }
        // A state lasts as long as the controller's clip of that name, or one second when none is known.
        float StateLength(int hash)
        {
            AnimationClip c = Clip(hash);
            return c != null && c.length > 0f ? c.length : 1f;
        }
        // Called once a frame by the loop: each layer's state sends the events of its clip that its time has passed.
        internal void SendEvents()
        {
            foreach (var layer in new List<int>(current.Keys))
            {
                var s = current[layer];
                AnimationClip c = Clip(s.hash);
                if (c == null) continue;
                // Elapsed time is multiplied by the speed set now, not added up frame by frame as
                // Unity does, so a speed change rescales the whole time already passed. For
                // example, 2 s at speed 1 followed by a change to speed 2 reads as 4 s into the
                // clip.
                float t = (Time.time - s.start) * speed;
                c.SendEvents(gameObject, sent.TryGetValue(layer, out float from) ? from : -1f, t);
                if (current.TryGetValue(layer, out var now) && now == s) sent[layer] = t;
            }
        }
        /// <summary>
        /// Unlike Unity there is no blend: the state switches at once, transitionDuration is
        /// ignored, and IsInTransition stays false throughout.
        /// </summary>
        public void CrossFade(string stateName, float transitionDuration, int layer, float normalizedTime) { Play(stateName, layer, normalizedTime); }
        // Until a state is played, the base layer stands in the controller's default state: the
        // locomotion state "Move", tagged "Move" (no controller asset is here to name another).
        static readonly int DefaultState = StringToHash("Move");
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            if (!current.TryGetValue(layerIndex, out var s))
                return layerIndex == 0 ? new AnimatorStateInfo { hash = DefaultState, tagHash = DefaultState, length = 1f, speed = speed } : new AnimatorStateInfo();
            float len = StateLength(s.hash);
            // A played state gets no tagHash here (it stays 0), so IsTag fails for it, whereas
            // Unity reports the state's tag. Only the default base-layer state carries a tag.
            return new AnimatorStateInfo { hash = s.hash, length = len, speed = speed, normalizedTime = (Time.time - s.start) * speed / len };
        }
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
        public bool IsInTransition(int layerIndex) { return false; }
        public void Rebind() { current.Clear(); sent.Clear(); }
    }

    // Particles: nothing is drawn; a system keeps whether it plays and its settings.
    public sealed class ParticleSystem : Component
    {
        bool playing;
        float startedAt;
        public float duration { get; set; } = 5f;
        public bool loop { get; set; } = true;
        public float startDelay { get; set; }
        public float startSize { get; set; } = 1f;
        /// <summary>
        /// time counts on past duration whether the system loops or not, where Unity wraps a
        /// looping system's time at duration.
        /// </summary>
        public float time { get { return playing ? Time.time - startedAt : 0f; } set { startedAt = Time.time - value; } }
        public bool enableEmission { get; set; } = true;
        public EmissionModule emission { get { return new EmissionModule(this); } }

        public void Play() { Play(true); }
        public void Play(bool withChildren) { playing = true; startedAt = Time.time; if (withChildren) Children(p => p.Play(false)); }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { playing = false; if (withChildren) Children(p => p.Stop(false)); }
        public void Clear(bool withChildren) { }
        void Children(Action<ParticleSystem> a) { foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) if (p != this) a(p); }

        public struct Particle { }

        public struct EmissionModule
        {
            readonly ParticleSystem ps;
            internal EmissionModule(ParticleSystem ps) { this.ps = ps; }
            public bool enabled { get { return ps.enableEmission; } set { ps.enableEmission = value; } }
        }
    }

    [Serializable]
    public struct Keyframe
    {
        public float time { get; set; }
        public float value { get; set; }
        public float inTangent { get; set; }
        public float outTangent { get; set; }
        public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = outTangent = 0f; }
        public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
    }

    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }
        public AnimationCurve() : this(new Keyframe[0]) { }
        public Keyframe this[int index] { get { return keys[index]; } }
        public int AddKey(float time, float value) { return AddKey(new Keyframe(time, value)); }
        /// <summary>
        /// Unity's AddKey returns -1 and adds nothing when a key already sits at that time. Here
        /// the new key is inserted before the existing one, so two keys can share a time.
        /// </summary>
        public int AddKey(Keyframe key)
        {
            var l = new List<Keyframe>(keys); int i = 0;
            while (i < l.Count && l[i].time < key.time) i++;
            l.Insert(i, key); keys = l.ToArray(); return i;
        }
        // Hermite interpolation between the keys around t, clamped at the ends.
        public float Evaluate(float t)
        {
            if (keys.Length == 0) return 0f;
            if (t <= keys[0].time) return keys[0].value;
            if (t >= keys[keys.Length - 1].time) return keys[keys.Length - 1].value;
            int i = 1; while (keys[i].time < t) i++;
            Keyframe a = keys[i - 1], b = keys[i];
            float dt = b.time - a.time, s = (t - a.time) / dt, s2 = s * s, s3 = s2 * s;
            return (2 * s3 - 3 * s2 + 1) * a.value + (s3 - 2 * s2 + s) * dt * a.outTangent + (-2 * s3 + 3 * s2) * b.value + (s3 - s2) * dt * b.inTangent;
        }
    }

    // Immediate-mode GUI: nothing is drawn and no button is ever pressed.
    public static class GUI
    {
        public static void Label(Rect position, string text) { }
        public static bool Button(Rect position, string text) { return false; }
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { return scrollPosition; }
        public static void EndScrollView() { }
    }
    public enum EventType { MouseDown = 0, MouseUp = 1, MouseMove = 2, MouseDrag = 3, KeyDown = 4, KeyUp = 5, ScrollWheel = 6, Repaint = 7, Layout = 8, Used = 12, Ignore = 11, mouseDown = 0 }
    // The GUI event being handled: with no GUI pass there is only a layout event that no input ever fills.
    public sealed class Event
    {
        public static Event current { get; set; } = new Event();
        public EventType type { get; set; } = EventType.Layout;
        public Vector2 mousePosition { get; set; }
        public int button { get; set; }
        public int clickCount { get; set; }
        public bool shift { get; set; }
        public bool isMouse { get { return type <= EventType.MouseDrag; } }
        public void Use() { type = EventType.Used; }
    }

    public class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
    }

    public static class Handheld
    {
        /// <summary>
        /// No movie plays: the call returns false at once, where Unity on a handheld device plays
        /// the file full screen.
        /// </summary>
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode) { return false; }
    }
    public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }
    public enum FullScreenMovieScalingMode { None, AspectFit, AspectFill, Fill }
}
