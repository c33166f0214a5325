// Stand-in for the Unity engine (UnityEngine.Events): UnityEvent keeps the listeners set as a
// scene file sets them (persistent) apart from those added by scripts (runtime), as Unity does.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public abstract class UnityEventBase
    {
        protected List<Delegate> persistent = new List<Delegate>(), runtime = new List<Delegate>();

        /// <summary>Removes the listeners that scripts added; the persistent ones stay.</summary>
        public void RemoveAllListeners() => runtime.Clear();

        protected IEnumerable<T> Listeners<T>() where T : Delegate => persistent.Concat(runtime).Cast<T>().ToList();

        /// <summary>A copy for a clone: the persistent listeners, none of the runtime ones.</summary>
        internal UnityEventBase Copy()
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            copy.persistent = new List<Delegate>(persistent);
            return copy;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => runtime.Add(call);
        /// <summary>Not a runtime API: the host sets listeners as a scene file would.</summary>
        public void AddPersistentListener(UnityAction call) => persistent.Add(call);

        public void Invoke()
        {
            foreach (UnityAction call in Listeners<UnityAction>()) call();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => runtime.Add(call);
        /// <summary>Not a runtime API: the host sets listeners as a scene file would.</summary>
        public void AddPersistentListener(UnityAction<T0> call) => persistent.Add(call);

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in Listeners<UnityAction<T0>>()) call(arg0);
        }
    }
}
