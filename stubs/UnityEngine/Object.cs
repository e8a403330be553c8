// Stand-in for the Unity engine (UnityEngine): Object, the base of everything the engine owns (fake null, Destroy, Instantiate, Find).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        internal int id = ++lastId;
        internal bool destroyed;
        string objectName = "";

        public string name { get => NameGet(); set => NameSet(value); }
        internal virtual string NameGet() => objectName;
        internal virtual void NameSet(string value) { objectName = value; }

        // Unity's "fake null": a destroyed object (or a component made with new) compares equal to null.
        internal virtual bool Alive => !destroyed;

        static bool Same(Object a, Object b)
        {
            if (a is null) return b is null || !b.Alive;
            if (b is null) return !a.Alive;
            return ReferenceEquals(a, b);
        }
        public static bool operator ==(Object x, Object y) => Same(x, y);
        public static bool operator !=(Object x, Object y) => !Same(x, y);
        public static implicit operator bool(Object exists) => !Same(exists, null);

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object)) return false;
            return Same(this, other as Object);
        }
        public override int GetHashCode() => id;
        public override string ToString() => Alive ? name + " (" + GetType().FullName + ")" : "null";

        // Destruction happens at the end of the frame, or after t seconds of scaled time.
        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t) { if (!(obj is null)) Engine.QueueDestroy(obj, t); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (!(go is null)) go.transform.root.gameObject.dontDestroy = true;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
        public static Object Instantiate(Object original)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            return Cloner.Clone(original);
        }

        // Active objects only, as Unity.
        public static Object[] FindObjectsOfType(Type type) => Engine.FindAll(type).ToArray();
        public static T FindObjectOfType<T>() where T : Object => (T)Engine.FindAll(typeof(T)).FirstOrDefault();
    }
}
