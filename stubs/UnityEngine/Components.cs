// Stand-in for the Unity engine (UnityEngine): audio (AudioClip, AudioSource, AudioListener), animation
// (Animator, Animation, AnimationClip), ParticleSystem, 2D bodies, colliders, joints and Physics2D
// queries, and UnityEngine.Rendering.SortingGroup; plain state, no renderer/sound/physics solver.
// Playback runs on Time.time: a clip plays for its length, a non-looping particle system its duration.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum AudioDataLoadState { Unloaded, Loading, Loaded, Failed }

    public class AudioClip : Object
    {
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length => frequency > 0 ? (float)samples / frequency : 0f;
        public AudioDataLoadState loadState { get; private set; } = AudioDataLoadState.Loaded;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
            => new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
        public bool LoadAudioData() { loadState = AudioDataLoadState.Loaded; return true; }
        public bool UnloadAudioData() { loadState = AudioDataLoadState.Unloaded; return true; }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
        public static bool pause;
    }

    // Plays from Play (or PlayDelayed, counting the wait) until a non-looping clip's length has
    // passed at its pitch; Play on a paused source resumes it, as in Unity; disabling stops it.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, mute, playOnAwake = true, ignoreListenerPause;
        public float spatialBlend;
        float vol = 1f, pitchValue = 1f, startTime, heldPosition, oneShotEnd = float.NegativeInfinity;
        bool playing, paused;

        public float volume { get => vol; set => vol = Mathf.Clamp01(value); }
        public float pitch { get => pitchValue; set => pitchValue = Mathf.Clamp(value, -3f, 3f); }
        public bool isPlaying => Running() || Time.time < oneShotEnd;
        public float time
        {
            get => Running() ? Position() : heldPosition;
            set { value = Mathf.Max(0f, value); if (Running()) startTime = Time.time - value / Speed; else heldPosition = value; }
        }

        float Speed => Mathf.Max(Mathf.Abs(pitchValue), 0.0001f);
        float Position()
        {
            float p = Mathf.Max(0f, (Time.time - startTime) * Speed);
            return loop && clip && clip.length > 0f ? Mathf.Repeat(p, clip.length) : p;
        }
        bool Running()
        {
            if (playing && !paused && !loop && clip && clip.length > 0f && (Time.time - startTime) * Speed >= clip.length) { playing = false; heldPosition = 0f; }
            return playing && !paused;
        }

        public void Play() { if (paused) UnPause(); else PlayDelayed(0f); }
        public void PlayDelayed(float delay)
        {
            paused = false;
            playing = clip;
            startTime = Time.time + Mathf.Max(0f, delay) - heldPosition / Speed;
            heldPosition = 0f;
        }
        public void Stop() { playing = paused = false; heldPosition = 0f; oneShotEnd = float.NegativeInfinity; }
        public void Pause() { if (Running()) { heldPosition = Position(); paused = true; } }
        public void UnPause() { if (!paused) return; paused = false; startTime = Time.time - heldPosition / Speed; }
        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);
        public void PlayOneShot(AudioClip clip, float volumeScale) { if (clip) oneShotEnd = Mathf.Max(oneShotEnd, Time.time + clip.length / Speed); }

        void OnEnable() { if (playOnAwake && clip && !playing) Play(); }
        void OnDisable() => Stop();
    }

    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public class AnimationClip : Object
    {
        // Unity derives length from the curves; the stand-in has none, so length is set directly.
        public float length { get; set; }
        public float frameRate = 60f;
        public WrapMode wrapMode;
        public bool legacy;
        public bool empty => length <= 0f;
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips = new AnimationClip[0];
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public int shortNameHash => Animator.StringToHash(state ?? "");
        public float length { get; internal set; }
        public float normalizedTime { get; internal set; }
        public bool IsName(string name) => name == state || name == "Base Layer." + state;
    }

    // Parameters are kept by hash; a trigger is a bool that stays set until ResetTrigger (no
    // transition consumes it); triggersSet lists the names set, oldest first. Play records the state.
    public class Animator : Behaviour
    {
        readonly Dictionary<int, float> parameters = new Dictionary<int, float>();
        readonly List<string> triggers = new List<string>();
        string state = "";
        float stateStart;

        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1f;
        public IReadOnlyList<string> triggersSet => triggers;

        // CRC-32 of the UTF-8 name, as Unity hashes names.
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            return (int)~crc;
        }

        public void SetTrigger(string name) { triggers.Add(name); SetTrigger(StringToHash(name)); }
        public void SetTrigger(int id) => parameters[id] = 1f;
        public void ResetTrigger(string name) => ResetTrigger(StringToHash(name));
        public void ResetTrigger(int id) => parameters[id] = 0f;
        public void SetBool(string name, bool value) => SetBool(StringToHash(name), value);
        public void SetBool(int id, bool value) => parameters[id] = value ? 1f : 0f;
        public bool GetBool(string name) => GetBool(StringToHash(name));
        public bool GetBool(int id) => parameters.TryGetValue(id, out var v) && v != 0f;
        public void SetInteger(string name, int value) => parameters[StringToHash(name)] = value;
        public int GetInteger(string name) => parameters.TryGetValue(StringToHash(name), out var v) ? (int)v : 0;
        public void SetFloat(string name, float value) => parameters[StringToHash(name)] = value;
        public float GetFloat(string name) => parameters.TryGetValue(StringToHash(name), out var v) ? v : 0f;

        public void Play(string stateName) => Play(stateName, -1, 0f);
        public void Play(string stateName, int layer, float normalizedTime = 0f)
        {
            state = stateName;
            stateStart = Time.time - (float.IsInfinity(normalizedTime) ? 0f : normalizedTime) * Length() / Mathf.Max(speed, 0.0001f);
        }
        public void Rebind() { parameters.Clear(); triggers.Clear(); state = ""; }
        float Length()
        {
            var c = runtimeAnimatorController ? runtimeAnimatorController.animationClips.FirstOrDefault(a => a && a.name == state) : null;
            return c && c.length > 0f ? c.length : 1f;
        }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
            => new AnimatorStateInfo { state = state, length = Length(), normalizedTime = (Time.time - stateStart) * speed / Length() };
    }

    public class AnimationState
    {
        public string name;
        public AnimationClip clip;
        public float speed = 1f;
        public WrapMode wrapMode;
        public bool enabled;
        float start;
        public float length => clip ? clip.length : 0f;
        public float time { get => enabled ? (Time.time - start) * speed : 0f; set => start = Time.time - value / (speed != 0f ? speed : 1f); }
        public float normalizedTime { get => length > 0f ? time / length : 0f; set => time = value * length; }
    }

    // Legacy Animation: Play enables one state, playing until its clip's length has passed unless it
    // wraps (Loop, PingPong, ClampForever). The default clip is a state under its own name.
    public class Animation : Behaviour
    {
        readonly List<AnimationState> states = new List<AnimationState>();
        public AnimationClip clip;
        public bool playAutomatically = true;
        public WrapMode wrapMode;

        public AnimationState this[string name] { get { Sync(); return states.FirstOrDefault(s => s.name == name); } }
        public bool isPlaying => states.Any(Running);
        public bool IsPlaying(string name) => states.Any(s => s.name == name && Running(s));
        public AnimationClip GetClip(string name) => this[name]?.clip;
        public void AddClip(AnimationClip clip, string newName)
        {
            states.RemoveAll(s => s.name == newName);
            states.Add(new AnimationState { name = newName, clip = clip, wrapMode = clip ? clip.wrapMode : WrapMode.Default });
        }
        void Sync() { if (clip && !states.Any(s => s.clip == clip)) AddClip(clip, clip.name); }
        bool Running(AnimationState s)
        {
            var mode = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
            if (s.enabled && (mode == WrapMode.Once || mode == WrapMode.Default) && s.time >= s.length) s.enabled = false;
            return s.enabled;
        }

        public bool Play() => clip && Play(clip.name);
        public bool Play(string animation)
        {
            var state = this[animation];
            if (state == null) return false;
            foreach (var s in states) s.enabled = false;
            state.enabled = true;
            state.time = 0f;
            return true;
        }
        public void Stop() { foreach (var s in states) s.enabled = false; }
        public void Stop(string name) { var s = this[name]; if (s != null) s.enabled = false; }

        void OnEnable() { if (playAutomatically && clip) Play(); }
    }

    public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }

    // Plays until Stop or, when not looping, until duration plus start lifetime has passed. Particles
    // are counted, not simulated: Emit adds, Clear empties. withChildren reaches child systems.
    public class ParticleSystem : Component
    {
        float duration = 5f, lifetime = 5f, simulationSpeed = 1f, startTime, heldTime;
        bool looping = true, playOnAwake = true, playing, paused;
        int count;

        public bool isPlaying { get { Check(); return playing && !paused; } }
        public bool isPaused => paused;
        public bool isStopped { get { Check(); return !playing && !paused; } }
        public bool isEmitting => isPlaying;
        public float time => paused ? heldTime : isPlaying ? (Time.time - startTime) * simulationSpeed : 0f;
        public int particleCount { get { Check(); return count; } }
        public MainModule main => new MainModule(this);

        void Check()
        {
            if (playing && !paused && !looping && (Time.time - startTime) * simulationSpeed >= duration + lifetime) { playing = false; count = 0; }
        }
        IEnumerable<ParticleSystem> Systems(bool withChildren) => withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };

        public void Play(bool withChildren = true)
        {
            foreach (var ps in Systems(withChildren))
            {
                ps.Check();
                if (ps.paused) { ps.paused = false; ps.startTime = Time.time - ps.heldTime / ps.simulationSpeed; }
                else if (!ps.playing) { ps.playing = true; ps.startTime = Time.time; }
            }
        }
        public void Stop(bool withChildren = true, ParticleSystemStopBehavior stopBehavior = ParticleSystemStopBehavior.StopEmitting)
        {
            foreach (var ps in Systems(withChildren))
            {
                ps.playing = ps.paused = false;
                if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear) ps.count = 0;
            }
        }
        public void Pause(bool withChildren = true)
        {
            foreach (var ps in Systems(withChildren)) if (ps.isPlaying) { ps.heldTime = ps.time; ps.paused = true; }
        }
        public void Clear(bool withChildren = true) { foreach (var ps in Systems(withChildren)) ps.count = 0; }
        public void Emit(int count) => this.count += Mathf.Max(0, count);
        public bool IsAlive(bool withChildren = true) => Systems(withChildren).Any(ps => ps.isPlaying || ps.particleCount > 0);

        // A view onto the system, as in Unity: setting a property on a copy changes the system.
        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public float duration { get => ps.duration; set => ps.duration = value; }
            public bool loop { get => ps.looping; set => ps.looping = value; }
            public bool playOnAwake { get => ps.playOnAwake; set => ps.playOnAwake = value; }
            public float simulationSpeed { get => ps.simulationSpeed; set => ps.simulationSpeed = value; }
            public float startLifetimeMultiplier { get => ps.lifetime; set => ps.lifetime = value; }
        }
    }

    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }
    public enum ForceMode2D { Force = 0, Impulse = 1 }
    [Flags]
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezePosition = 3, FreezeRotation = 4, FreezeAll = 7 }

    // Position and rotation are the transform's. No solver: forces add up in totalForce and
    // totalTorque (Unity clears them each step), impulses change the velocity at once; only a
    // simulated Dynamic body takes either.
    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        public Vector2 velocity, totalForce;
        public float angularVelocity, totalTorque, mass = 1f, gravityScale = 1f, drag, angularDrag = 0.05f, inertia = 1f;
        public bool simulated = true;
        public RigidbodyConstraints2D constraints;
        bool sleeping;

        public Vector2 linearVelocity { get => velocity; set => velocity = value; }
        public bool isKinematic { get => bodyType == RigidbodyType2D.Kinematic; set => bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        public bool freezeRotation
        {
            get => (constraints & RigidbodyConstraints2D.FreezeRotation) != 0;
            set => constraints = value ? constraints | RigidbodyConstraints2D.FreezeRotation : constraints & ~RigidbodyConstraints2D.FreezeRotation;
        }
        public Vector2 position { get => transform.position; set => transform.position = new Vector3(value.x, value.y, transform.position.z); }
        public float rotation { get => transform.eulerAngles.z; set { var e = transform.eulerAngles; transform.eulerAngles = new Vector3(e.x, e.y, value); } }

        bool Takes => bodyType == RigidbodyType2D.Dynamic && simulated;
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (!Takes) return;
            sleeping = false;
            if (mode == ForceMode2D.Impulse) velocity += force / mass; else totalForce += force;
        }
        public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force)
        {
            if (!Takes) return;
            sleeping = false;
            if (mode == ForceMode2D.Impulse) angularVelocity += torque / inertia * Mathf.Rad2Deg; else totalTorque += torque;
        }
        public void MovePosition(Vector2 position) => this.position = position;
        public void MoveRotation(float angle) => rotation = angle;
        public void Sleep() => sleeping = true;
        public void WakeUp() => sleeping = false;
        public bool IsSleeping() => sleeping;
        public bool IsAwake() => !sleeping;
    }

    // OverlapPoint tests the shape in the collider's local space (its offset, and the rotation and
    // scale of the object and its parents); a disabled or inactive collider overlaps nothing.
    // Contacts as a physics step reports them: each frame, two enabled colliders of different
    // bodies (one at least) whose bounds begin to overlap get OnTriggerEnter2D (either a trigger)
    // or OnCollisionEnter2D, once until they part.
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static Collider2D() { Host.Tick += Contacts; Host.Cleared += touching.Clear; }
        static void Contacts()
        {
            var all = Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    Bounds p = a.bounds, q = b.bounds;
                    if (!a.enabled || !b.enabled || ra == rb || p.min.x > q.max.x || q.min.x > p.max.x || p.min.y > q.max.y || q.min.y > p.max.y) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    Send(a, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", trigger ? b : new Collision2D { collider = b, otherCollider = a });
                    Send(b, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", trigger ? a : new Collision2D { collider = a, otherCollider = b });
                }
            touching.Clear();
            touching.UnionWith(now);
        }
        static void Send(Collider2D c, string message, object arg)
        {
            foreach (var m in c.GetComponents<MonoBehaviour>()) if (m.isActiveAndEnabled) Host.Call(m, message, arg);
        }

        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
        public virtual Bounds bounds => WorldBounds(new[] { offset });
        public bool OverlapPoint(Vector2 point) => isActiveAndEnabled && Hit(point);
        internal virtual bool Hit(Vector2 point) => Local(point) == offset;
        protected Vector2 Local(Vector2 point) => transform.InverseTransformPoint(new Vector3(point.x, point.y, transform.position.z));
        protected Bounds WorldBounds(IEnumerable<Vector2> localPoints)
        {
            var b = new Bounds(transform.TransformPoint(localPoints.FirstOrDefault()), Vector3.zero);
            foreach (var p in localPoints) b.Encapsulate(transform.TransformPoint(p));
            return b;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public float edgeRadius;
        internal override bool Hit(Vector2 point)
        {
            Vector2 d = Local(point) - offset;
            return Mathf.Abs(d.x) <= size.x / 2f + edgeRadius && Mathf.Abs(d.y) <= size.y / 2f + edgeRadius;
        }
        public override Bounds bounds
        {
            get { Vector2 h = size / 2f, k = new Vector2(h.x, -h.y); return WorldBounds(new[] { offset - h, offset + h, offset + k, offset - k }); }
        }
    }

    // The radius scales with the larger of the object's x and y scale, as in Unity.
    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        float WorldRadius { get { var s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)); } }
        internal override bool Hit(Vector2 point) => Vector2.Distance(transform.TransformPoint(offset), point) <= WorldRadius;
        public override Bounds bounds => new Bounds(transform.TransformPoint(offset), new Vector3(WorldRadius * 2f, WorldRadius * 2f, 0f));
    }

    // Even-odd rule over every path.
    public class PolygonCollider2D : Collider2D
    {
        List<Vector2[]> paths = new List<Vector2[]> { new Vector2[0] };
        public int pathCount { get => paths.Count; set { while (paths.Count < value) paths.Add(new Vector2[0]); paths = paths.Take(Math.Max(value, 0)).ToList(); } }
        public Vector2[] points { get => GetPath(0); set => SetPath(0, value); }
        public Vector2[] GetPath(int index) => (Vector2[])paths[index].Clone();
        public void SetPath(int index, Vector2[] points) { pathCount = Math.Max(pathCount, index + 1); paths[index] = (Vector2[])points.Clone(); }
        public int GetTotalPointCount() => paths.Sum(p => p.Length);
        internal override bool Hit(Vector2 point)
        {
            Vector2 p = Local(point) - offset;
            bool inside = false;
            foreach (var v in paths)
                for (int i = 0, j = v.Length - 1; i < v.Length; j = i++)
                    if ((v[i].y > p.y) != (v[j].y > p.y) && p.x < (v[j].x - v[i].x) * (p.y - v[i].y) / (v[j].y - v[i].y) + v[i].x) inside = !inside;
            return inside;
        }
        public override Bounds bounds => WorldBounds(paths.SelectMany(p => p).Select(v => v + offset));
    }

    // What OnCollisionEnter2D and the like receive: collider is the other object's, otherCollider
    // this one's; gameObject is the other body's object, else the other collider's.
    public class Collision2D
    {
        public Collider2D collider { get; set; }
        public Collider2D otherCollider { get; set; }
        public Vector2 relativeVelocity { get; set; }
        public Rigidbody2D rigidbody => collider ? collider.attachedRigidbody : null;
        public Rigidbody2D otherRigidbody => otherCollider ? otherCollider.attachedRigidbody : null;
        public GameObject gameObject => rigidbody ? rigidbody.gameObject : collider ? collider.gameObject : null;
        public Transform transform => gameObject ? gameObject.transform : null;
    }

    public class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
        public bool enableCollision;
        public float breakForce = float.PositiveInfinity, breakTorque = float.PositiveInfinity;
        public Rigidbody2D attachedRigidbody => GetComponent<Rigidbody2D>();
    }

    public class AnchoredJoint2D : Joint2D
    {
        public Vector2 anchor, connectedAnchor;
        public bool autoConfigureConnectedAnchor = true;
    }

    public class SpringJoint2D : AnchoredJoint2D
    {
        public bool autoConfigureDistance = true;
        public float distance = 1f, dampingRatio, frequency = 1f;
    }

    // Point queries over the enabled colliders of active objects.
    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0f, -9.81f);
        public static bool queriesHitTriggers = true;

        public static Collider2D[] OverlapPointAll(Vector2 point)
            => Object.FindObjectsOfType<Collider2D>().Where(c => (queriesHitTriggers || !c.isTrigger) && c.OverlapPoint(point)).ToArray();
        public static Collider2D OverlapPoint(Vector2 point) => OverlapPointAll(point).FirstOrDefault();
    }
}

namespace UnityEngine.Rendering
{
    // Sorts a group of renderers together; here its settings are state only.
    public class SortingGroup : Behaviour
    {
        public string sortingLayerName = "Default";
        public int sortingLayerID, sortingOrder;
    }
}
