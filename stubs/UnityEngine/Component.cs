// Stand-in for the Unity engine (UnityEngine): Component, Behaviour, and the Transform/RectTransform hierarchy.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// World pose is found by walking up the parents and combining each one's position, rotation
    /// and scale as separate values, not by multiplying matrices as Unity does. Under a rotated
    /// parent with uneven scale, position and lossyScale therefore lack the skew that Unity's
    /// matrix chain would produce.
    /// </summary>
    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go?.transform;
        internal override string NameGet() => go is null ? "" : go.name;
        internal override void NameSet(string value) { if (!(go is null)) go.name = value; }
        // A component lives only while its GameObject does; one made with `new` has none and is "null".
        internal override bool Alive => !destroyed && !(go is null) && !go.destroyed;

        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(System.Type type) => go.GetComponent(type);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;

        // Enabling/disabling sends OnEnable/OnDisable; it does not stop coroutines or Invoke timers.
        public bool enabled
        {
            get => enabledFlag;
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                if (this is MonoBehaviour mb && mb.awoken)
                {
                    if (value) Engine.Enable(mb);
                    else Engine.Disable(mb);
                }
            }
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPos;
        Quaternion localRot = Quaternion.identity;
        Vector3 localScl = Vector3.one;

        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Quaternion localRotation { get => localRot; set => localRot = value; }
        public Vector3 localScale { get => localScl; set => localScl = value; }

        public Vector3 lossyScale => parentTransform is null ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl);
        public Quaternion rotation
        {
            get => parentTransform is null ? localRot : parentTransform.rotation * localRot;
            set => localRot = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }
        public Vector3 eulerAngles => rotation.eulerAngles;
        public Vector3 position
        {
            get => parentTransform is null ? localPos
                : parentTransform.position + parentTransform.rotation * Vector3.Scale(parentTransform.lossyScale, localPos);
            set
            {
                if (parentTransform is null) { localPos = value; return; }
                Vector3 v = Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
                localPos = Divide(v, parentTransform.lossyScale);
            }
        }
        static Vector3 Divide(Vector3 a, Vector3 b) =>
            new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);

        public Transform parent { get => parentTransform; set => SetParent(value); }
        public Transform root { get { Transform t = this; while (!(t.parentTransform is null)) t = t.parentTransform; return t; } }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < children.Count; i++) yield return children[i];
        }

        /// <summary>
        /// A root transform keeps its place here, while Unity moves a root object to the top or
        /// bottom of the scene hierarchy.
        /// </summary>
        public void SetAsFirstSibling() { if (!(parentTransform is null)) { parentTransform.children.Remove(this); parentTransform.children.Insert(0, this); } }
        public void SetAsLastSibling() { if (!(parentTransform is null)) { parentTransform.children.Remove(this); parentTransform.children.Add(this); } }

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == null) p = null;   // a destroyed parent counts as none
            for (Transform a = p; !(a is null); a = a.parentTransform)
                if (a == this) return;
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            bool was = go.live;
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                localScl = p is null ? ws : Divide(ws, p.lossyScale);
            }
            if (go.live != was) Engine.ActiveChanged(go, !was);
        }

        // Hands parent, children and pose over to a replacement transform (see GameObject.SetTransform).
        internal virtual void MoveTo(Transform t)
        {
            t.CopyPose(this);
            t.parentTransform = parentTransform;
            if (!(parentTransform is null)) parentTransform.children[parentTransform.children.IndexOf(this)] = t;
            t.children.AddRange(children);
            foreach (Transform c in children) c.parentTransform = t;
            children.Clear();
            parentTransform = null;
        }
        internal virtual void CopyPose(Transform from)
        {
            localPos = from.localPos; localRot = from.localRot; localScl = from.localScl;
        }
    }

    public sealed class RectTransform : Transform
    {
        // The anchored position is the local position in the plane (anchors at the parent's pivot).
        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        /// <summary>
        /// The rect is always centred on the object, as if the pivot were fixed at the middle, and
        /// its size is sizeDelta with no anchors. In Unity the rect's offset follows the pivot, and
        /// its size equals sizeDelta only when the anchors meet.
        /// </summary>
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);

        internal override void CopyPose(Transform from)
        {
            base.CopyPose(from);
            if (from is RectTransform r) sizeDelta = r.sizeDelta;
        }
    }
}
