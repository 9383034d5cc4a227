// Plain stand-in of the Unity engine: UnityEvent (listeners a host can wire to toggles; copied by Instantiate).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized] internal List<Delegate> m_Calls = new List<Delegate>();

        // Listeners bound to an object of the copied tree are rebound to its copy.
        internal UnityEventBase CloneWith(Dictionary<Object, Object> map)
        {
            var c = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (var d in m_Calls)
                c.m_Calls.Add(d.Target is Object o && map.TryGetValue(o, out var n) ? Delegate.CreateDelegate(d.GetType(), n, d.Method) : d);
            return c;
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { if (call != null) m_Calls.Add(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> d in m_Calls.ToArray()) d(arg0); }
    }
}
