// Stands in for the engine's UnityEngine.Events (UnityAction, UnityEvent and UnityEvent<T0>).
// A plain stand-in written from the game's calls: listeners are kept in order and run by Invoke.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        readonly List<Delegate> calls = new List<Delegate>();

        internal void Add(Delegate call)
        {
            if (call != null) calls.Add(call);
        }

        // A listener added or removed while the event runs takes effect from the next Invoke.
        internal Delegate[] Calls()
        {
            return calls.ToArray();
        }

        public void RemoveAllListeners()
        {
            calls.Clear();
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }

        public void Invoke()
        {
            foreach (Delegate d in Calls()) ((UnityAction)d)();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate d in Calls()) ((UnityAction<T0>)d)(arg0);
        }
    }
}
