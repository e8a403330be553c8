// Stand-in for the Unity engine (UnityEngine): GameObject (components, active flags, component queries).
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeFlag = true, dontDestroy, asset, dying;
        Transform tr;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
            SetTransform(new Transform());
        }
        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components) AddComponent(t);
        }

        public Transform transform => tr;
        public bool activeSelf => activeFlag;
        public bool activeInHierarchy => activeFlag && (tr.parentTransform is null || tr.parentTransform.gameObject.activeInHierarchy);
        // An asset (a registered prefab, or an object under one) is not in the scene: it gets no messages.
        internal bool IsAsset
        {
            get
            {
                for (Transform t = tr; !(t is null); t = t.parentTransform)
                    if (t.gameObject.asset) return true;
                return false;
            }
        }
        internal bool live => activeInHierarchy && !IsAsset;

        public void SetActive(bool value)
        {
            // SetActive and AddComponent ignore a destroyed object here (AddComponent gives null);
            // Unity throws MissingReferenceException for either.
            if (destroyed || activeFlag == value) return;
            bool was = live;
            activeFlag = value;
            if (live != was) Engine.ActiveChanged(this, !was);
        }

        // Unity UI objects carry a RectTransform in place of the Transform; parent, children and pose are kept.
        internal void SetTransform(Transform t)
        {
            t.go = this;
            if (tr is null) components.Insert(0, t);
            else
            {
                tr.MoveTo(t);
                components[components.IndexOf(tr)] = t;
                tr.destroyed = true;
            }
            tr = t;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (destroyed) return null;
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(tr is RectTransform)) SetTransform(new RectTransform());
                return tr;
            }
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (req != null && !req.IsAbstract && GetComponent(req) is null) AddComponent(req);
            if ((typeof(UIBehaviour).IsAssignableFrom(type) || type == typeof(Canvas)) && !(tr is RectTransform))
                SetTransform(new RectTransform());
            var c = (Component)Activator.CreateInstance(type, true);
            Cloner.SerializedDefaults(c);
            Attach(c);
            if (c is MonoBehaviour mb && live) Engine.Awaken(mb);
            return c;
        }

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
            if (c is MonoBehaviour mb) Engine.behaviours.Add(mb);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (!c.destroyed && c is T t) return t;
            return default;
        }
        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components)
                if (!c.destroyed && c is T t) list.Add(t);
            return list.ToArray();
        }

        // As Unity 5: the object itself first, then children depth first; inactive objects skipped unless asked for.
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            foreach (GameObject g in Subtree(includeInactive))
            {
                T t = g.GetComponent<T>();
                if (t != null) return t;
            }
            return default;
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            foreach (GameObject g in Subtree(includeInactive)) list.AddRange(g.GetComponents<T>());
            return list.ToArray();
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = tr; !(t is null); t = t.parentTransform)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        internal List<GameObject> Subtree(bool includeInactive)
        {
            var list = new List<GameObject>();
            void Walk(GameObject g)
            {
                if (!includeInactive && !g.activeInHierarchy) return;
                list.Add(g);
                foreach (Transform child in g.tr.children) Walk(child.gameObject);
            }
            Walk(this);
            return list;
        }
    }
}
