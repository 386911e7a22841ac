// Stand-in for Unity's events (UnityEngine.Events): listeners added and removed in code, called in order.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public abstract class UnityEventBase<TCall> where TCall : Delegate
    {
        private readonly List<TCall> _calls = new List<TCall>();

        public void AddListener(TCall call) => _calls.Add(call);

        /// <summary>
        /// Removes one matching listener; Unity removes every match.
        /// </summary>
        public void RemoveListener(TCall call) => _calls.Remove(call);

        // A copy, so that a listener may remove itself while the event is raised.
        protected TCall[] Calls => _calls.ToArray();
    }

    public class UnityEvent : UnityEventBase<Action>
    {
        public void Invoke()
        {
            foreach (Action call in Calls)
            {
                call();
            }
        }
    }

    public class UnityEvent<T0> : UnityEventBase<Action<T0>>
    {
        public void Invoke(T0 arg0)
        {
            foreach (Action<T0> call in Calls)
            {
                call(arg0);
            }
        }
    }

    public class UnityEvent<T0, T1> : UnityEventBase<Action<T0, T1>>
    {
        public void Invoke(T0 arg0, T1 arg1)
        {
            foreach (Action<T0, T1> call in Calls)
            {
                call(arg0, arg1);
            }
        }
    }

    public class UnityEvent<T0, T1, T2> : UnityEventBase<Action<T0, T1, T2>>
    {
        public void Invoke(T0 arg0, T1 arg1, T2 arg2)
        {
            foreach (Action<T0, T1, T2> call in Calls)
            {
                call(arg0, arg1, arg2);
            }
        }
    }
}
