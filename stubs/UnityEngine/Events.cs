// Stand-in for the Unity engine (UnityEngine.Events): the UnityAction delegate and UnityEvent with
// persistent listeners (the inspector's wiring, kept as serialized data that Instantiate copies)
// called by reflection, and runtime listeners (AddListener, not copied by Instantiate).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    /// <summary>EventDefined: the event's own argument; Void: no argument; the others: the stored argument.</summary>
    public enum PersistentListenerMode { EventDefined, Void, Object, Int, Float, String, Bool }

    /// <summary>One listener wired in the inspector: a target object, a public method name and its argument.</summary>
    [Serializable]
    public class PersistentCall
    {
        [SerializeField] internal Object m_Target;
        [SerializeField] internal string m_MethodName;
        [SerializeField] internal PersistentListenerMode m_Mode;
        [SerializeField] internal Object m_ObjectArgument;
        [SerializeField] internal int m_IntArgument;
        [SerializeField] internal float m_FloatArgument;
        [SerializeField] internal string m_StringArgument;
        [SerializeField] internal bool m_BoolArgument;

        internal object Argument
        {
            get
            {
                switch (m_Mode)
                {
                    case PersistentListenerMode.Object: return m_ObjectArgument;
                    case PersistentListenerMode.Int: return m_IntArgument;
                    case PersistentListenerMode.Float: return m_FloatArgument;
                    case PersistentListenerMode.String: return m_StringArgument;
                    case PersistentListenerMode.Bool: return m_BoolArgument;
                    default: return null;
                }
            }
        }

        /// <summary>Finds the public method (property setters included) that takes these argument types.</summary>
        internal static MethodInfo FindMethod(Type type, string name, Type[] args)
        {
            return type.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public)
                .Where(m => m.Name == name && m.GetParameters().Length == args.Length)
                .FirstOrDefault(m => m.GetParameters().Select(p => p.ParameterType).Zip(args, (p, a) => a == null ? !p.IsValueType : p.IsAssignableFrom(a)).All(ok => ok));
        }

        internal void Invoke(Type[] eventArgTypes, object[] eventArgs)
        {
            if (m_Target == null || string.IsNullOrEmpty(m_MethodName)) return;
            object[] args;
            Type[] types;
            switch (m_Mode)
            {
                case PersistentListenerMode.EventDefined: args = eventArgs; types = eventArgTypes; break;
                case PersistentListenerMode.Void: args = new object[0]; types = Type.EmptyTypes; break;
                case PersistentListenerMode.Object:
                    args = new object[] { m_ObjectArgument };
                    types = new[] { m_ObjectArgument is null ? typeof(Object) : m_ObjectArgument.GetType() };
                    break;
                default: args = new[] { Argument }; types = new[] { Argument?.GetType() ?? typeof(string) }; break;
            }
            var method = FindMethod(m_Target.GetType(), m_MethodName, types);
            if (method == null && m_Mode == PersistentListenerMode.Object)
                method = m_Target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                    .FirstOrDefault(m => m.Name == m_MethodName && m.GetParameters().Length == 1 && typeof(Object).IsAssignableFrom(m.GetParameters()[0].ParameterType));
            if (method == null)
            {
                Debug.LogWarning("[UnityEvent] no public method " + m_Target.GetType().Name + "." + m_MethodName + "(" + string.Join(", ", types.Select(t => t?.Name)) + ") on " + m_Target.name);
                return;
            }
            try { method.Invoke(method.IsStatic ? null : m_Target, args); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }
    }

    /// <summary>The listeners of one event: persistent calls (serialized) then runtime delegates (not serialized).</summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        [NonSerialized] List<Delegate> runtimeCalls;

        List<PersistentCall> Persistent => m_PersistentCalls ?? (m_PersistentCalls = new List<PersistentCall>());
        List<Delegate> Runtime => runtimeCalls ?? (runtimeCalls = new List<Delegate>());

        /// <summary>The event's own argument types (none for UnityEvent).</summary>
        protected abstract Type[] ArgumentTypes { get; }

        public int GetPersistentEventCount() => Persistent.Count;

        /// <summary>
        /// For the scene builder (the player, tests): wires a listener as the inspector does. The method is
        /// public on target (a property setter is "set_name"; GameObject.SetActive works too). With no argument
        /// it gets the event's own argument when it has a matching parameter, else none; an argument of type
        /// Object, int, float, string or bool is passed to it on each Invoke.
        /// </summary>
        public PersistentCall AddPersistentListener(Object target, string methodName, object argument = null)
        {
            var call = new PersistentCall { m_Target = target, m_MethodName = methodName };
            switch (argument)
            {
                case null:
                    bool takesEventArgs = ArgumentTypes.Length > 0 && target != null && PersistentCall.FindMethod(target.GetType(), methodName, ArgumentTypes) != null;
                    call.m_Mode = takesEventArgs ? PersistentListenerMode.EventDefined : PersistentListenerMode.Void;
                    break;
                case Object o: call.m_Mode = PersistentListenerMode.Object; call.m_ObjectArgument = o; break;
                case int i: call.m_Mode = PersistentListenerMode.Int; call.m_IntArgument = i; break;
                case float f: call.m_Mode = PersistentListenerMode.Float; call.m_FloatArgument = f; break;
                case double d: call.m_Mode = PersistentListenerMode.Float; call.m_FloatArgument = (float)d; break;
                case string s: call.m_Mode = PersistentListenerMode.String; call.m_StringArgument = s; break;
                case bool b: call.m_Mode = PersistentListenerMode.Bool; call.m_BoolArgument = b; break;
                default: throw new ArgumentException("A persistent listener's argument is an Object, int, float, string or bool, not " + argument.GetType().Name);
            }
            Persistent.Add(call);
            return call;
        }

        protected void AddCall(Delegate d) { if (d != null) Runtime.Add(d); }

        /// <summary>Calls the persistent listeners, then the runtime ones, as listed when Invoke began.</summary>
        protected void InvokeAll(object[] args)
        {
            var persistent = Persistent.ToList();
            var runtime = Runtime.ToList();
            foreach (var call in persistent) call.Invoke(ArgumentTypes, args);
            foreach (var d in runtime)
            {
                if (d.Target is Object o && o == null) continue;
                try { d.DynamicInvoke(args); }
                catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            }
        }

        public override string ToString() => base.ToString() + " " + GetType().FullName;
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        protected override Type[] ArgumentTypes => Type.EmptyTypes;
        public void AddListener(UnityAction call) => AddCall(call);
        public void Invoke() => InvokeAll(new object[0]);
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        protected override Type[] ArgumentTypes => new[] { typeof(T0) };
        public void Invoke(T0 arg0) => InvokeAll(new object[] { arg0 });
    }
}
