// Stand-in for the Unity engine (UnityEngine): the player loop. The program that plays the
// engine's part (player/, or a test) registers scenes and resources and calls Host.Frame(); one
// call runs one frame: Start, FixedUpdate, Update, Invoke, coroutines, Tick (tweens, services),
// LateUpdate, then the destroys and a scene load asked for during the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour target, string method, float time, float repeat)> invokes = new List<(MonoBehaviour, string, float, float)>();
        static readonly List<(Object obj, float time)> destroys = new List<(Object, float)>();
        static readonly List<Component> deferred = new List<Component>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static int? pendingScene;
        internal static int activeScene;
        internal static int BuildingAsset;
        static int deferDepth;

        /// <summary>Raised each frame after Update and the coroutines, before LateUpdate.</summary>
        public static event Action Tick;
        /// <summary>Raised by Clear, when every object is gone (tests).</summary>
        public static event Action Cleared;
        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested;

        internal static bool Deferring => deferDepth > 0;
        internal static IEnumerable<GameObject> LiveObjects() => objects.Where(o => !o.destroyed).ToList();
        internal static void Register(GameObject go) { if (!go.isAsset) objects.Add(go); }
        internal static int RootIndex(Transform t) => objects.Where(o => o.transform.parent == null).Select(o => o.transform).ToList().IndexOf(t);

        public static void RegisterScene(string name, Action build) => scenes.Add((name, build));
        public static void RegisterResource(string path, Object asset) => resources[path] = asset;

        /// <summary>Builds objects as a scene or prefab file holds them: Awake and OnEnable run after the whole build.</summary>
        public static void Build(Action build)
        {
            deferDepth++;
            try { build(); }
            finally { deferDepth--; }
            if (deferDepth == 0) RunDeferred();
        }

        /// <summary>Builds an asset (a prefab): its objects are not live and get no life cycle until instantiated.</summary>
        public static GameObject Prefab(string name, Action<GameObject> build, params Type[] types)
        {
            BuildingAsset++;
            try { var go = new GameObject(name, types); build?.Invoke(go); return go; }
            finally { BuildingAsset--; }
        }

        static void RunDeferred()
        {
            while (deferred.Count > 0)
            {
                var list = deferred.ToList();
                deferred.Clear();
                foreach (var c in list) Awaken(c);
            }
        }

        internal static void Added(Component c)
        {
            InitSerialized(c, 0);
            if (c.owner.isAsset) return;
            if (Deferring) deferred.Add(c); else Awaken(c);
        }

        static void Awaken(Component c)
        {
            if (c.destroyed || !c.owner.activeInHierarchy) return;
            if (c is MonoBehaviour mb && !mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
            if (c is Behaviour b && b.enabled && !c.destroyed) Call(c, "OnEnable");
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            var all = new List<Component>();
            void Walk(GameObject g)
            {
                if (g != go && !g.activeSelf) return;
                all.AddRange(g.components);
                foreach (var ch in g.transform.children.ToList()) Walk(ch.gameObject);
            }
            Walk(go);
            if (go.isAsset) return;
            if (nowActive) { if (Deferring) deferred.AddRange(all); else foreach (var c in all) Awaken(c); }
            else
            {
                foreach (var c in all) if (c is Behaviour b && b.enabled && (!(c is MonoBehaviour m) || m.awoken)) Call(c, "OnDisable");
                var mbs = new HashSet<Component>(all);
                coroutines.RemoveAll(co => mbs.Contains(co.owner));
            }
        }

        static MethodInfo Find(Type type, string name, Type[] args)
        {
            if (methods.TryGetValue((type, name + args.Length), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, args, null);
            return methods[(type, name + args.Length)] = m;
        }

        /// <summary>Calls a message method by name as Unity does (private methods too); a returned IEnumerator runs as a coroutine.</summary>
        internal static object Call(Component c, string name, params object[] args)
        {
            var m = Find(c.GetType(), name, args.Select(a => a.GetType()).ToArray());
            if (m == null) return null;
            object r;
            try { r = m.Invoke(c, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
            if (r is IEnumerator e2 && c is MonoBehaviour mb && m.ReturnType == typeof(IEnumerator) && name != "StartCoroutine" && IsMessage(name)) return StartCoroutine(mb, e2);
            return r;
        }
        static bool IsMessage(string n) => n == "Start" || n == "Awake" || n == "OnEnable";

        internal static void SendAll(string name, params object[] args)
        {
            foreach (var go in LiveObjects().ToList())
                foreach (var c in go.components.OfType<MonoBehaviour>().ToList())
                    if (!c.destroyed && go.activeInHierarchy) Call(c, name, args);
        }

        public static void Frame(int count = 1) { for (int i = 0; i < count; i++) OneFrame(); }

        /// <summary>Runs frames until the given seconds of game time have passed.</summary>
        public static void Wait(float seconds)
        {
            float end = Time.time + seconds;
            while (Time.time < end - 1e-4f && !QuitRequested) OneFrame();
        }

        static IEnumerable<MonoBehaviour> Behaviours() =>
            LiveObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled && !b.destroyed && b.awoken).ToList();

        static void OneFrame()
        {
            Time.Advance();
            foreach (var b in Behaviours()) if (!b.started && b.isActiveAndEnabled) { b.started = true; Call(b, "Start"); }
            // FixedUpdate runs exactly once per Frame call here, after Start and before Update.
            // Unity runs it on its fixed timestep instead, so a rendered frame there may get zero,
            // one or several FixedUpdate calls depending on elapsed time.
            foreach (var b in Behaviours()) if (b.started && b.isActiveAndEnabled) Call(b, "FixedUpdate");
            foreach (var b in Behaviours()) if (b.started && b.isActiveAndEnabled) Call(b, "Update");
            RunInvokes();
            RunCoroutines(false);
            Tick?.Invoke();
            foreach (var b in Behaviours()) if (b.started && b.isActiveAndEnabled) Call(b, "LateUpdate");
            RunCoroutines(true);
            Input.EndFrame();
            foreach (var d in destroys.ToList())
                if (d.time <= Time.time) { destroys.Remove(d); DestroyNow(d.obj); }
            if (pendingScene is int s) { pendingScene = null; LoadSceneNow(s); }
        }

        // ---- Invoke ----
        internal static void AddInvoke(MonoBehaviour b, string m, float t, float repeat) => invokes.Add((b, m, Time.time + t, repeat));
        internal static void CancelInvoke(MonoBehaviour b, string m) => invokes.RemoveAll(i => i.target == b && (m == null || i.method == m));
        static void RunInvokes()
        {
            foreach (var inv in invokes.OrderBy(i => i.time).ToList())
            {
                if (inv.time > Time.time + 1e-5f || !invokes.Remove(inv)) continue;
                if (inv.target == null) continue;
                if (inv.repeat > 0f) invokes.Add((inv.target, inv.method, inv.time + inv.repeat, inv.repeat));
                Call(inv.target, inv.method);
            }
        }

        // ---- Coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine(owner, routine);
            if (routine == null) { co.done = true; return co; }
            coroutines.Add(co);
            Step(co, false);
            return co;
        }
        internal static void StopCoroutines(Predicate<Coroutine> which)
        {
            foreach (var c in coroutines.Where(c => which(c)).ToList()) { c.done = true; coroutines.Remove(c); }
        }

        static bool Ready(object w, bool endOfFrame)
        {
            switch (w)
            {
                case null: return !endOfFrame;
                case WaitForEndOfFrame _: return endOfFrame;
                case WaitForSeconds s: return !endOfFrame && Time.time >= s.until - 1e-5f;
                case WaitForSecondsRealtime r: return !endOfFrame && Time.realtimeSinceStartup >= r.until - 1e-5f;
                case Coroutine c: return c.done;
                default: return !endOfFrame;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToList())
                if (!co.done && coroutines.Contains(co) && Ready(co.waitingFor, endOfFrame)) Step(co, endOfFrame);
        }

        static void Step(Coroutine co, bool endOfFrame)
        {
            while (co.stack.Count > 0)
            {
                if (co.owner == null) { co.done = true; break; }
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.done = true; break; }
                if (co.done) return;
                if (!more) { co.stack.Pop(); continue; }
                var y = top.Current;
                if (y is IEnumerator inner) { co.stack.Push(inner); continue; }
                if (y is WaitForSeconds ws) ws.until = Time.time + ws.seconds;
                if (y is WaitForSecondsRealtime wr) wr.until = Time.realtimeSinceStartup + wr.seconds;
                co.waitingFor = y;
                if (y is Coroutine c && c.done) continue;
                return;
            }
            co.done = true;
            coroutines.Remove(co);
        }

        // ---- Destroy ----
        internal static void Destroy(Object obj, float t)
        {
            if (obj is null || obj.destroyed) return;
            destroys.Add((obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (var ch in go.transform.children.ToList()) DestroyNow(ch.gameObject);
                bool active = go.activeInHierarchy;
                foreach (var c in go.components.ToList()) DestroyComponent(c, active);
                go.transform.parentTransform?.children.Remove(go.transform);
                go.transform.parentTransform = null;
                go.destroyed = true;
                objects.Remove(go);
            }
            else if (obj is Component c && !(c is Transform)) { DestroyComponent(c, c.owner.activeInHierarchy); c.owner.components.Remove(c); }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c, bool active)
        {
            if (c.destroyed) return;
            bool awoken = !(c is MonoBehaviour m) || m.awoken;
            if (active && c is Behaviour b && b.enabled && awoken) Call(c, "OnDisable");
            if (awoken && !c.owner.isAsset) Call(c, "OnDestroy");
            c.destroyed = true;
            coroutines.RemoveAll(co => co.owner == c);
            invokes.RemoveAll(i => i.target == c);
        }

        // ---- Instantiate ----
        internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>();
            deferDepth++;
            GameObject copy;
            try
            {
                copy = CloneTree(src, map);
                copy.name = src.name + "(Clone)";
                var t = copy.transform;
                if (parent != null) t.SetParent(parent, worldStays);
                if (position.HasValue) { t.position = position.Value; t.rotation = rotation.Value; }
                foreach (var pair in map.ToList()) if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
                foreach (var pair in map) if (pair.Value is Component c && !(c is Transform)) Added(c);
            }
            finally { deferDepth--; }
            if (deferDepth == 0) RunDeferred();
            return original is GameObject ? copy : (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            go.activeSelfValue = src.activeSelfValue; go.layer = src.layer; go.tag = src.tag;
            map[src] = go;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            map[src.transform] = go.transform;
            foreach (var c in src.components.Skip(1))
            {
                var nc = (Component)Activator.CreateInstance(c.GetType());
                go.Attach(nc);
                map[c] = nc;
            }
            foreach (var ch in src.transform.children)
            {
                var cc = CloneTree(ch.gameObject, map);
                cc.transform.parentTransform = go.transform;
                go.transform.children.Add(cc.transform);
            }
            return go;
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(f.FieldType) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true) || f.DeclaringType.Assembly == typeof(Host).Assembly))
                        yield return f;
        }

        /// <summary>As Unity's serializer does, a serialized field is never null: strings are "", arrays and lists empty, serializable classes created.</summary>
        static void InitSerialized(object obj, int depth)
        {
            if (depth > 7) return;
            foreach (var f in SerializedFields(obj.GetType()))
            {
                if (f.GetValue(obj) != null || f.DeclaringType.Assembly == typeof(Host).Assembly) continue;
                var t = f.FieldType;
                if (t == typeof(string)) f.SetValue(obj, "");
                else if (t.IsArray && t.GetArrayRank() == 1) f.SetValue(obj, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(obj, Activator.CreateInstance(t));
                else if (t.IsClass && t.IsSerializable && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null)
                {
                    var value = Activator.CreateInstance(t);
                    InitSerialized(value, depth + 1);
                    f.SetValue(obj, value);
                }
            }
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (var f in SerializedFields(from.GetType()))
                if (f.DeclaringType != typeof(Component) && f.DeclaringType != typeof(Transform) && f.DeclaringType != typeof(MonoBehaviour)) f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case string _: return v;
                case Array a:
                    var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
                    return na;
                case IList l when v.GetType().IsGenericType:
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var e in l) nl.Add(CopyValue(e, map));
                    return nl;
            }
            var type = v.GetType();
            // A reference field whose type is not serializable keeps pointing at the very same
            // object in the clone. Unity's Instantiate does not carry such fields over, so the
            // clone would hold whatever its own initializer gives.
            if (type.IsPrimitive || type.IsEnum || typeof(Delegate).IsAssignableFrom(type) || !type.IsSerializable && !type.IsValueType) return v;
            if (type.Namespace == "UnityEngine" && type.IsValueType) return v;
            var copy = type.IsValueType ? v : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            // Recording the copy in the map means two fields that held one plain object end up
            // sharing one copy. Unity serializes plain classes by value unless they are marked
            // SerializeReference, so each field would get its own separate copy.
            if (!type.IsValueType) map[v] = copy;
            foreach (var f in SerializedFields(type)) f.SetValue(copy, CopyValue(f.GetValue(v), map));
            return copy;
        }

        // ---- Scenes ----
        internal static void LoadSceneNow(int index)
        {
            foreach (var go in LiveObjects().Where(g => g.transform.parent == null && !g.keepOnLoad).ToList()) DestroyNow(go);
            activeScene = index;
            Debug.Log("[Host] scene " + index + " " + scenes[index].name + " loaded");
            Build(scenes[index].build);
        }

        /// <summary>Drops every object, coroutine, invoke and the registered scenes and resources (tests).</summary>
        public static void Clear()
        {
            foreach (var go in objects.ToList()) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
            objects.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear(); deferred.Clear();
            resources.Clear(); scenes.Clear(); pendingScene = null; QuitRequested = false;
            Input.EndFrame();
            Cleared?.Invoke();
        }
    }
}
