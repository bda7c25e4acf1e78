// Stand-in for UnityEngine.Events.UnityEvent / UnityEvent<T..> / UnityAction (Unity engine): runtime
// listeners plus persistent calls (target object + method name + optional constant argument) as the editor
// sets them; views fill the persistent calls and Instantiate remaps their targets.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public abstract class UnityEventBase
    {
        /// <summary>A persistent call: Target.Method(arg) where arg is the constant, or the event's own arguments when HasArg is false.</summary>
        internal sealed class PersistentCall
        {
            public Object Target; public string Method; public object Arg; public bool HasArg;
        }

        [NonSerialized] internal List<PersistentCall> m_Persistent = new List<PersistentCall>();
        [NonSerialized] internal List<Delegate> m_Listeners = new List<Delegate>();

        public void RemoveAllListeners() => m_Listeners.Clear();

        /// <summary>Adds a persistent call (used by the view loader).</summary>
        internal void AddPersistent(Object target, string method, object arg, bool hasArg) =>
            m_Persistent.Add(new PersistentCall { Target = target, Method = method, Arg = arg, HasArg = hasArg });

        internal UnityEventBase CloneFor(Dictionary<Object, Object> map)
        {
            var copy = (UnityEventBase)MemberwiseClone();
            copy.m_Listeners = new List<Delegate>();
            copy.m_Persistent = m_Persistent.Select(p => new PersistentCall
            {
                Target = p.Target != null && map.TryGetValue(p.Target, out var t) ? t : p.Target, Method = p.Method, HasArg = p.HasArg,
                Arg = p.Arg is Object o && map.TryGetValue(o, out var a) ? a : p.Arg,
            }).ToList();
            return copy;
        }

        protected void InvokeAll(object[] args)
        {
            try { InvokeCalls(args); }
            catch (TargetInvocationException e) when (e.InnerException != null) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }

        void InvokeCalls(object[] args)
        {
            foreach (var p in m_Persistent.ToArray())
            {
                if (!Object.IsAlive(p.Target)) continue;
                var m = FindMethod(p.Target.GetType(), p.Method, p.HasArg ? 1 : args.Length);
                if (m == null) { Debug.LogWarning($"UnityEvent: no method {p.Method} on {p.Target.GetType().Name}"); continue; }
                object[] a = m.GetParameters().Length == 0 ? null : p.HasArg ? new[] { Convert(p.Arg, m.GetParameters()[0].ParameterType) } : args;
                m.Invoke(p.Target, a);
            }
            foreach (var d in m_Listeners.ToArray()) d.DynamicInvoke(args);
        }

        static MethodInfo FindMethod(Type t, string name, int argc)
        {
            MethodInfo best = null;
            var type = t;
            for (; t != null; t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.ContainsGenericParameters)
                    {
                        int n = m.GetParameters().Length;
                        if (n == argc) return m;
                        if (n == 0 && best == null) best = m;
                    }
            // a property setter named like the field ("enabled", "text")
            return best ?? type.GetProperties().FirstOrDefault(p => p.Name == name)?.GetSetMethod();
        }

        internal static object Convert(object v, Type t)
        {
            if (v == null || t.IsInstanceOfType(v)) return v;
            if (v is Newtonsoft.Json.Linq.JToken j) return j.ToObject(t);
            if (t.IsEnum) return v is string s ? Enum.Parse(t, s) : Enum.ToObject(t, v);
            return System.Convert.ChangeType(v, t, System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        /// <summary>
        /// Listeners can only be added or all cleared at once here; Unity's UnityEvent also has
        /// RemoveListener for a single one.
        /// </summary>
        public void AddListener(UnityAction call) => m_Listeners.Add(call);
        public void Invoke() => InvokeAll(Array.Empty<object>());
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => m_Listeners.Add(call);
        public void Invoke(T0 arg0) => InvokeAll(new object[] { arg0 });
    }

    /// <summary>
    /// Events stop at two arguments here; Unity also has UnityEvent and UnityAction with three and
    /// four.
    /// </summary>
    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) => m_Listeners.Add(call);
        public void Invoke(T0 arg0, T1 arg1) => InvokeAll(new object[] { arg0, arg1 });
    }
}
