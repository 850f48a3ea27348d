// Stand-in for UnityEngine.Events: UnityAction delegates and UnityEvent, runtime listeners only.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> listeners = new List<Delegate>();

        // A listener whose target object has been destroyed is skipped, as in Unity; a copy is walked so listeners may change meanwhile.
        internal IEnumerable<Delegate> Live()
        {
            foreach (Delegate d in listeners.ToArray())
            {
                Object target = d.Target as Object;
                if (ReferenceEquals(target, null) || target != null) yield return d;
            }
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() { foreach (Delegate d in Live()) ((UnityAction)d)(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void RemoveListener(UnityAction<T0> call) => listeners.Remove(call);
        public void Invoke(T0 arg0) { foreach (Delegate d in Live()) ((UnityAction<T0>)d)(arg0); }
    }
}
