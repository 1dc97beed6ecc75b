// Stand-in for UnityEngine.Events: UnityEvent and UnityEvent<T> with runtime listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal abstract UnityEventBase CopyFor(Dictionary<Object, Object> map);
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray()) EngineHost.Guard(() => call());
        }

        /// <summary>
        /// Copies each runtime listener, rebinding it through map; Unity copies only persistent
        /// listeners, so listeners added with AddListener are not carried over to a copy there.
        /// </summary>
        internal override UnityEventBase CopyFor(Dictionary<Object, Object> map)
        {
            var copy = (UnityEvent)Activator.CreateInstance(GetType());
            foreach (UnityAction call in listeners) copy.listeners.Add((UnityAction)Serialization.CopyDelegate(call, map));
            return copy;
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        private readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in listeners.ToArray()) EngineHost.Guard(() => call(arg0));
        }

        internal override UnityEventBase CopyFor(Dictionary<Object, Object> map)
        {
            var copy = (UnityEvent<T0>)Activator.CreateInstance(GetType());
            foreach (UnityAction<T0> call in listeners) copy.listeners.Add((UnityAction<T0>)Serialization.CopyDelegate(call, map));
            return copy;
        }
    }
}
