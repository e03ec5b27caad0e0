// Stand-in for UnityEngine.Transform and RectTransform with parent/child math (not Unity's code).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [System.NonSerialized] Transform _parent;
        [System.NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        Vector3 _localPosition;
        Quaternion _localRotation = Quaternion.identity;
        Vector3 _localScale = Vector3.one;

        public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
        public Quaternion localRotation { get { return _localRotation; } set { _localRotation = value; } }
        public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }

        public Vector3 position
        {
            get { return _parent is null ? _localPosition : _parent.TransformPoint(_localPosition); }
            set { _localPosition = _parent is null ? value : _parent.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return _parent is null ? _localRotation : _parent.rotation * _localRotation; }
            set { _localRotation = _parent is null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 lossyScale { get { return _parent is null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Vector3 TransformPoint(Vector3 p)
        {
            p = _localPosition + _localRotation * Vector3.Scale(_localScale, p);
            return _parent is null ? p : _parent.TransformPoint(p);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (!(_parent is null)) p = _parent.InverseTransformPoint(p);
            return Vector3.Scale(Inverse(_localScale), Quaternion.Inverse(_localRotation) * (p - _localPosition));
        }
        public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }

        static Vector3 Inverse(Vector3 s)
        {
            return new Vector3(s.x == 0 ? 0 : 1 / s.x, s.y == 0 ? 0 : 1 / s.y, s.z == 0 ? 0 : 1 / s.z);
        }

        public Transform parent { get { return _parent; } }
        public Transform root { get { return _parent is null ? this : _parent.root; } }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            for (Transform t = p; !(t is null); t = t._parent) if (t == this) return;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            PlayerLoop.ChangeActivation(gameObject, () => Attach(p));
            if (!worldPositionStays) return;
            position = pos;
            rotation = rot;
            _localScale = p is null ? scale : Vector3.Scale(scale, Inverse(p.lossyScale));
        }

        internal void Attach(Transform p)
        {
            _parent?.children.Remove(this);
            _parent = p;
            p?.children.Add(this);
        }

        // Becomes the object's transform in place of old (AddComponent<RectTransform>).
        internal void TakeOver(Transform old)
        {
            _localPosition = old._localPosition;
            _localRotation = old._localRotation;
            _localScale = old._localScale;
            _parent = old._parent;
            if (!(_parent is null)) _parent.children[_parent.children.IndexOf(old)] = this;
            children.AddRange(old.children);
            foreach (Transform c in children) c._parent = this;
            old.destroyed = true;
        }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
                if ((t = t.children.FirstOrDefault(c => c.name == part)) is null) return null;
            return t;
        }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public int GetSiblingIndex()
        {
            return _parent is null ? Host.Roots().IndexOf(gameObject) : _parent.children.IndexOf(this);
        }
        public void SetSiblingIndex(int index)
        {
            // A root object keeps its place here, whereas Unity also reorders root objects among
            // the scene's roots.
            if (_parent is null) return;
            _parent.children.Remove(this);
            _parent.children.Insert(Mathf.Clamp(index, 0, _parent.children.Count), this);
        }

        // A copy, so children destroyed or moved during a foreach do not disturb it.
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f), anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta = new Vector2(100, 100);

        // Centred pivot; the anchors stretch over the parent's rect as in Unity.
        public Rect rect
        {
            get
            {
                Vector2 size = sizeDelta;
                if (parent is RectTransform p)
                {
                    Rect r = p.rect;
                    size += new Vector2((anchorMax.x - anchorMin.x) * r.width, (anchorMax.y - anchorMin.y) * r.height);
                }
                return new Rect(-size.x / 2, -size.y / 2, size.x, size.y);
            }
        }
    }
}
