// Stand-in for the Unity engine (UnityEngine): MonoBehaviour (coroutines, Invoke) and the lookup of script messages by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, onEnabled;   // onEnabled: OnEnable sent and no OnDisable since

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = Messages.Find(GetType(), methodName, null);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return Engine.StartCoroutine(this, (IEnumerator)Messages.Call(this, m, null), methodName);
        }

        // Only the coroutine started with this very enumerator (a fresh one stops nothing).
        public void StopCoroutine(IEnumerator routine) => Engine.StopCoroutines(c => c.owner == (object)this && c.routine == routine);
        public void StopCoroutine(string methodName) => Engine.StopCoroutines(c => c.owner == (object)this && c.method == methodName);
        public void StopCoroutine(Coroutine routine) => Engine.StopCoroutines(c => c == routine);
        public void StopAllCoroutines() => Engine.StopCoroutines(c => c.owner == (object)this);

        // Calls the named method of this script (any access level) after `time` scaled seconds.
        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time);
    }

    // Script messages (Awake, Update, OnMouseDown, ...) are found by name at any access level, most derived first.
    internal static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

        public static MethodInfo Find(Type type, string name, Type arg)
        {
            if (cache.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    ParameterInfo[] ps = m.GetParameters();
                    if (m.Name == name && !m.IsGenericMethodDefinition && (arg == null ? ps.Length == 0 : ps.Length == 1 && ps[0].ParameterType == arg))
                    {
                        found = m;
                        break;
                    }
                }
            cache[(type, name)] = found;
            return found;
        }

        public static object Call(object target, MethodInfo m, object[] args) =>
            m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
    }
}
