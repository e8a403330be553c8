// Stand-in for the Unity engine (UnityEngine): what Unity's serializer does for Instantiate (copying a hierarchy) and AddComponent (field defaults).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        // Copies the original's GameObject with its children and components; references into the copied hierarchy
        // are pointed at the copies. Awake/OnEnable of the copy run here when it is active.
        public static Object Clone(Object original)
        {
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            // Only a GameObject or a Component can be copied in this stub, and anything else
            // throws; Unity's Instantiate also copies other objects, such as a ScriptableObject.
            if (src is null) throw new NotSupportedException("Instantiate of " + original.GetType().Name);
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = CopyTree(src, null, map);
            root.name = src.name + "(Clone)";
            root.transform.localPosition = src.transform.position;
            root.transform.localRotation = src.transform.rotation;
            root.transform.localScale = src.transform.lossyScale;
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
            if (src.activeSelf)
            {
                root.activeFlag = true;
                Engine.ActiveChanged(root, true);
            }
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name);
            go.activeFlag = !(parent is null) && src.activeFlag;          // the root stays off until the copy is complete
            if (src.transform is RectTransform) go.SetTransform(new RectTransform());
            go.transform.CopyPose(src.transform);
            if (!(parent is null)) { go.transform.parentTransform = parent; parent.children.Add(go.transform); }
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (Component c in src.components)
                if (!(c is Transform) && !c.destroyed)
                {
                    var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                    go.Attach(copy);
                    map[c] = copy;
                }
            foreach (Transform child in src.transform.children) CopyTree(child.gameObject, go.transform, map);
            return go;
        }

        // The engine's own components are copied whole; of the game's classes only the serialized fields are, as
        // Unity's serializer does: the others keep what the copy's constructor gave them. Delegates are never copied.
        static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth = 0)
        {
            for (Type t = from.GetType(); t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                    if (t.Assembly == typeof(Object).Assembly ? !typeof(Delegate).IsAssignableFrom(f.FieldType) : Serialized(f))
                        f.SetValue(to, Map(f.GetValue(from), map, depth));
            if (from is Behaviour b) ((Behaviour)to).enabledFlag = b.enabledFlag;
        }

        static bool Serialized(FieldInfo f)
        {
            return !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField)))
                && SerializableType(f.FieldType, true);
        }

        // Primitives, enums, strings, engine objects and values, events, [Serializable] classes, and arrays or lists of them.
        static bool SerializableType(Type t, bool container)
        {
            if (container && t.IsArray) return t.GetArrayRank() == 1 && SerializableType(t.GetElementType(), false);
            if (container && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializableType(t.GetGenericArguments()[0], false);
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(UnityEventBase).IsAssignableFrom(t)) return true;
            if (t.Assembly == typeof(Object).Assembly) return t.IsValueType;
            return (t.Attributes & TypeAttributes.Serializable) != 0 && !t.IsGenericType && !typeof(Delegate).IsAssignableFrom(t) && !t.FullName.StartsWith("System.");
        }

        static object Map(object value, Dictionary<Object, Object> map, int depth)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object copy) ? copy : o;
                case UnityEventBase e: return e.CopyPersistent(x => x is Object o && map.TryGetValue(o, out Object c) ? c : x);
                case Array a:
                    var arr = (Array)a.Clone();
                    if (!a.GetType().GetElementType().IsValueType)
                        for (int i = 0; i < arr.Length; i++) arr.SetValue(Map(a.GetValue(i), map, depth), i);
                    return arr;
                case IList list when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var copyList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) copyList.Add(Map(item, map, depth));
                    return copyList;
                case string _: return value;
                // Nested [Serializable] objects are copied by value only below depth 7 here, and
                // deeper ones fall to the default case and stay the same shared instance;
                // SerializedDefaults stops creating at the same depth, while Unity's serializer
                // goes ten levels deep.
                case object o when depth < 7 && !o.GetType().IsValueType && o.GetType().Assembly != typeof(Object).Assembly && SerializableType(o.GetType(), false):
                    // a [Serializable] class of the game is copied by value
                    object copyObject = o.GetType().GetConstructor(Fields, Type.EmptyTypes) != null
                        ? Activator.CreateInstance(o.GetType(), true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(o.GetType());
                    CopyFields(o, copyObject, map, depth + 1);
                    return copyObject;
                default: return value;
            }
        }

        // A component added to a scene object gets its serialized fields as Unity's serializer leaves them:
        // strings "", arrays and lists empty, events and [Serializable] classes created.
        public static void SerializedDefaults(object obj, int depth = 0)
        {
            for (Type t = obj.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || !f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
                    if (f.GetValue(obj) != null) continue;
                    Type ft = f.FieldType;
                    object v = null;
                    if (ft == typeof(string)) v = "";
                    else if (ft.IsArray && ft.GetArrayRank() == 1) v = Array.CreateInstance(ft.GetElementType(), 0);
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(ft);
                    else if (ft.IsClass && !ft.IsAbstract && !typeof(Object).IsAssignableFrom(ft) && !typeof(Delegate).IsAssignableFrom(ft)
                        && (typeof(UnityEventBase).IsAssignableFrom(ft) || ft.IsDefined(typeof(SerializableAttribute), false) && !ft.IsGenericType && !ft.FullName.StartsWith("System.") && depth < 7)
                        && ft.GetConstructor(Type.EmptyTypes) != null)
                    {
                        v = Activator.CreateInstance(ft);
                        SerializedDefaults(v, depth + 1);
                    }
                    if (v != null) f.SetValue(obj, v);
                }
        }
    }
}
