// Stand-in for UnityEngine.Events (uGUI): UnityEvent and UnityEvent<T0> hold listeners added in
// code and call them in order on Invoke; there are no inspector-wired calls. Both are
// serializable, so a new component's event fields start as empty events.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        private readonly List<Delegate> calls = new List<Delegate>();

        internal void AddCall(Delegate call)
        {
            calls.Add(call);
        }

        internal void RemoveCall(Delegate call)
        {
            calls.RemoveAll(c => c.Equals(call));
        }

        /// <summary>A copy, so a listener may add or remove listeners while the event runs.</summary>
        internal Delegate[] Calls()
        {
            return calls.ToArray();
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            AddCall(call);
        }

        public void RemoveListener(UnityAction call)
        {
            RemoveCall(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in Calls())
                call();
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            AddCall(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            RemoveCall(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in Calls())
                call(arg0);
        }
    }
}
