// Stand-in for the Unity engine: Transform (position = parent position + localPosition; parents'
// rotation and scale are not applied) and RectTransform, which every GameObject carries.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform _parent;
        Vector3 _localPosition;
        Quaternion _rotation = Quaternion.identity;

        public Vector3 localScale = new Vector3(1, 1, 1);

        public Vector3 localPosition
        {
            get { return _localPosition; }
            set { _localPosition = value; }
        }

        public Vector3 position
        {
            get { return _parent == null ? _localPosition : _parent.position + _localPosition; }
            set { _localPosition = _parent == null ? value : value - _parent.position; }
        }

        public Quaternion rotation
        {
            get { return _rotation; }
            set { _rotation = value; }
        }

        public Vector3 forward
        {
            get { return _rotation * Vector3.forward; }
        }

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value, true); }
        }

        internal Transform root
        {
            get { return _parent == null ? this : _parent.root; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position;
            if (_parent != null)
            {
                _parent.children.Remove(this);
            }
            _parent = null;
            if (p != null)
            {
                AttachTo(p);
            }
            if (worldPositionStays)
            {
                position = world;
            }
        }

        internal void AttachTo(Transform p)
        {
            _parent = p;
            p.children.Add(this);
        }

        internal void CopyLocal(Transform source)
        {
            _localPosition = source._localPosition;
            _rotation = source._rotation;
            localScale = source.localScale;
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetAsFirstSibling()
        {
            if (_parent != null)
            {
                _parent.children.Remove(this);
                _parent.children.Insert(0, this);
            }
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            _rotation = _rotation * Quaternion.Euler(xAngle, yAngle, zAngle);
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }
    }

    public sealed class RectTransform : Transform
    {
        /// <summary>
        /// Maps straight onto localPosition and keeps z. In Unity, anchoredPosition is measured
        /// from the anchor reference point, so it equals localPosition only in some layouts.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }
}
