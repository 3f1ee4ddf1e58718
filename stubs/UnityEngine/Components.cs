// Stand-in for the Unity engine (UnityEngine): audio (AudioClip, AudioSource, AudioListener), animation
// (Animator, Animation, AnimationClip), ParticleSystem, 2D bodies, colliders and joints, and
// UnityEngine.Rendering.SortingGroup; plain state, no renderer/sound/physics solver.
// Playback runs on Time.time: a clip plays for its length, a non-looping particle system its duration.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum AudioDataLoadState { Unloaded, Loaded = 2 }

    public class AudioClip : Object
    {
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length => frequency > 0 ? (float)samples / frequency : 0f;
        public AudioDataLoadState loadState { get; private set; } = AudioDataLoadState.Loaded;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
            => new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
        public bool UnloadAudioData() { loadState = AudioDataLoadState.Unloaded; return true; }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
    }

    // Plays from Play (or PlayDelayed, counting the wait) until a non-looping clip's length has
    // passed at its pitch; Play on a paused source resumes it, as in Unity; disabling stops it.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, playOnAwake = true;
        float vol = 1f, pitchValue = 1f, startTime, heldPosition, oneShotEnd = float.NegativeInfinity;
        bool playing, paused;

        public float volume { get => vol; set => vol = Mathf.Clamp01(value); }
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

        void OnEnable() { if (playOnAwake && clip && !playing) Play(); }
        void OnDisable() => Stop();
    }

    public enum WrapMode { Default = 0, Once = 1 }

    public class AnimationClip : Object
    {
        // Unity derives length from the curves; the stand-in has none, so length is set directly.
        public float length { get; set; }
        public WrapMode wrapMode;
    }

    // Parameters are kept by hash; a trigger is a bool that stays set (no transition consumes it);
    // the names set are listed, oldest first.
    public class Animator : Behaviour
    {
        readonly Dictionary<int, float> parameters = new Dictionary<int, float>();
        readonly List<string> triggers = new List<string>();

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
    }

    // Legacy Animation: Play enables one state, playing until its clip's length has passed unless it
    // wraps (a wrap mode other than Once or Default). The default clip is a state under its own name.
    public class Animation : Behaviour
    {
        readonly List<AnimationState> states = new List<AnimationState>();
        public AnimationClip clip;
        public bool playAutomatically = true;
        public WrapMode wrapMode;

        public AnimationState this[string name] { get { Sync(); return states.FirstOrDefault(s => s.name == name); } }
        public bool isPlaying => states.Any(Running);
        public bool IsPlaying(string name) => states.Any(s => s.name == name && Running(s));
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

        void OnEnable() { if (playAutomatically && clip) Play(); }
    }

    public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }

    // Plays until Stop or, when not looping, until duration plus start lifetime has passed. Particles
    // are counted, not simulated. withChildren reaches child systems.
    public class ParticleSystem : Component
    {
        float duration = 5f, lifetime = 5f, simulationSpeed = 1f, startTime, heldTime;
        bool looping = true, playing, paused;
        int count;

        public bool isPlaying { get { Check(); return playing && !paused; } }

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
    }

    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }
    public enum ForceMode2D { Force = 0, Impulse = 1 }

    // Position and rotation are the transform's. No solver: forces add up in totalForce and
    // totalTorque (Unity clears them each step), impulses change the velocity at once; only a
    // simulated Dynamic body takes either.
    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        public Vector2 velocity, totalForce;
        public float mass = 1f;
        public bool simulated = true;

        public bool isKinematic { get => bodyType == RigidbodyType2D.Kinematic; set => bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }

        bool Takes => bodyType == RigidbodyType2D.Dynamic && simulated;
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (!Takes) return;
            if (mode == ForceMode2D.Impulse) velocity += force / mass; else totalForce += force;
        }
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

    // What OnCollisionEnter2D and the like receive: collider is the other object's, otherCollider
    // this one's; gameObject is the other body's object, else the other collider's.
    public class Collision2D
    {
        public Collider2D collider { get; set; }
        public Collider2D otherCollider { get; set; }
        public Rigidbody2D rigidbody => collider ? collider.attachedRigidbody : null;
        public GameObject gameObject => rigidbody ? rigidbody.gameObject : collider ? collider.gameObject : null;
    }

    public class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
    }

    public class AnchoredJoint2D : Joint2D
    {
        public Vector2 anchor;
    }

    public class SpringJoint2D : AnchoredJoint2D
    {
        public bool autoConfigureDistance = true;
        public float distance = 1f, dampingRatio, frequency = 1f;
    }
}

namespace UnityEngine.Rendering
{
    // Sorts a group of renderers together; here nothing sets it: src names only its namespace.
    public class SortingGroup : Behaviour { }
}
