// Stand-in for the Unity engine (UnityEngine.Events): UnityAction delegates and UnityEvent with persistent and runtime listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        // Persistent listeners are the ones wired in the inspector; the host adds them with AddPersistentListener.
        readonly List<(Delegate call, string method)> persistent = new List<(Delegate, string)>();
        readonly List<Delegate> runtime = new List<Delegate>();

        public int GetPersistentEventCount() => persistent.Count;
        public string GetPersistentMethodName(int index) => persistent[index].method;

        // Runtime listeners only; persistent ones stay.
        public void RemoveAllListeners() => runtime.Clear();

        protected void AddPersistent(Delegate call, string methodName) => persistent.Add((call, methodName ?? call.Method.Name));
        protected void AddRuntime(Delegate call) => runtime.Add(call);
        protected void RemoveRuntime(Delegate call) => runtime.RemoveAll(d => d.Equals(call));

        // Persistent listeners first, then runtime ones, as they were when Invoke began. A listener whose target is
        // a destroyed Object is skipped, as in Unity. Exceptions go to the caller.
        protected void InvokeAll(Action<Delegate> call)
        {
            var calls = new List<Delegate>();
            foreach (var p in persistent) calls.Add(p.call);
            calls.AddRange(runtime);
            foreach (Delegate d in calls)
                if (!(d.Target is Object o) || o != null) call(d);
        }

        // For Instantiate: a new event of the same type with the same persistent listeners (targets mapped), no runtime ones.
        internal UnityEventBase CopyPersistent(Func<object, object> mapTarget)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (var p in persistent)
            {
                object target = mapTarget(p.call.Target);
                Delegate d = target == p.call.Target || target == null ? p.call : Delegate.CreateDelegate(p.call.GetType(), target, p.call.Method);
                copy.persistent.Add((d, p.method));
            }
            return copy;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => AddRuntime(call);
        public void RemoveListener(UnityAction call) => RemoveRuntime(call);
        public void AddPersistentListener(UnityAction call, string methodName = null) => AddPersistent(call, methodName);
        public void Invoke() => InvokeAll(d => ((UnityAction)d)());
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => AddRuntime(call);
        public void RemoveListener(UnityAction<T0> call) => RemoveRuntime(call);
        public void AddPersistentListener(UnityAction<T0> call, string methodName = null) => AddPersistent(call, methodName);
        public void Invoke(T0 arg0) => InvokeAll(d => ((UnityAction<T0>)d)(arg0));
    }
}
