// Stand-in for UnityEngine (Unity engine API): Transform (hierarchy, translation and scale; no rotation).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal List<Transform> _children = new List<Transform>();

        internal Transform() { }

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Vector3 localEulerAngles { get; set; }

        // Setting the parent keeps the local values.
        public Transform parent { get => _parent; set => SetParent(value, false); }


        /// <summary>
        /// The parent property calls this with worldPositionStays false, while Unity's parent
        /// setter keeps the world position, as SetParent(parent, true) does.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, _parent)) return;
            for (Transform a = parent; !(a is null); a = a._parent)
                if (ReferenceEquals(a, this)) return;
            Vector3 pos = position, scale = lossyScale;
            bool was = gameObject.activeInHierarchy;
            _parent?._children.Remove(this);
            _parent = parent;
            parent?._children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                localScale = parent is null ? scale : Div(scale, parent.lossyScale);
            }
            if (was != gameObject.activeInHierarchy) gameObject.ActivationChanged(!was);
        }

        internal override void OnCloned()
        {
            base.OnCloned();
            _children = new List<Transform>(_children);
        }

        public int childCount => _children.Count;
        public Transform GetChild(int index) => _children[index];
        public IEnumerator GetEnumerator() => _children.ToArray().GetEnumerator();

        public Transform root
        {
            get
            {
                Transform t = this;
                while (!(t._parent is null)) t = t._parent;
                return t;
            }
        }

        // Child by name, or by a path "a/b" of child names.
        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t._children)
                    if (c.name == part) { next = c; break; }
                if (next is null) return null;
                t = next;
            }
            return t;
        }

        public Vector3 position
        {
            get => _parent is null ? localPosition : _parent.TransformPoint(localPosition);
            set => localPosition = _parent is null ? value : _parent.InverseTransformPoint(value);
        }

        public Vector3 eulerAngles
        {
            get => _parent is null ? localEulerAngles : _parent.eulerAngles + localEulerAngles;
            set => localEulerAngles = _parent is null ? value : value - _parent.eulerAngles;
        }

        public Vector3 lossyScale => _parent is null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);

        /// <summary>
        /// Unity also applies rotation here; this stub only scales and translates, and eulerAngles
        /// merely add up along the parent chain.
        /// </summary>
        public Vector3 TransformPoint(Vector3 p) => position + Vector3.Scale(lossyScale, p);

        public Vector3 InverseTransformPoint(Vector3 p) => Div(p - position, lossyScale);

        static Vector3 Div(Vector3 a, Vector3 b) =>
            new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
    }
}
