// Stands in for the Unity engine: Transform, the hierarchy with local and world pose.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal readonly List<Transform> _children = new List<Transform>();
        private Vector3 _localPosition = Vector3.zero;
        private Quaternion _localRotation = Quaternion.identity;
        private Vector3 _localScale = Vector3.one;

        public bool hasChanged { get; set; }

        #region Local pose

        public Vector3 localPosition
        {
            get { return _localPosition; }
            set
            {
                _localPosition = value;
                hasChanged = true;
            }
        }

        public Quaternion localRotation
        {
            get { return _localRotation; }
            set
            {
                _localRotation = value;
                hasChanged = true;
            }
        }

        public Vector3 localScale
        {
            get { return _localScale; }
            set
            {
                _localScale = value;
                hasChanged = true;
            }
        }

        public Vector3 localEulerAngles
        {
            get { return _localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        #endregion

        #region World pose

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                var local = Matrix4x4.TRS(_localPosition, _localRotation, _localScale);
                return _parent == null ? local : _parent.localToWorldMatrix * local;
            }
        }

        public Matrix4x4 worldToLocalMatrix
        {
            get { return localToWorldMatrix.inverse; }
        }

        public Vector3 position
        {
            get { return _parent == null ? _localPosition : _parent.localToWorldMatrix.MultiplyPoint3x4(_localPosition); }
            set { localPosition = _parent == null ? value : _parent.worldToLocalMatrix.MultiplyPoint3x4(value); }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
            set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            get
            {
                var m = localToWorldMatrix;
                var s = new Vector3(new Vector3(m.m00, m.m10, m.m20).magnitude, new Vector3(m.m01, m.m11, m.m21).magnitude, new Vector3(m.m02, m.m12, m.m22).magnitude);
                var p = _parent == null ? Vector3.one : _parent.lossyScale;
                return new Vector3(s.x * Mathf.Sign(_localScale.x * p.x), s.y * Mathf.Sign(_localScale.y * p.y), s.z * Mathf.Sign(_localScale.z * p.z));
            }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
            set { rotation = Quaternion.LookRotation(value); }
        }

        public Vector3 TransformPoint(Vector3 position)
        {
            return localToWorldMatrix.MultiplyPoint3x4(position);
        }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            return worldToLocalMatrix.MultiplyPoint3x4(position);
        }

        public Vector3 InverseTransformDirection(Vector3 direction)
        {
            return Quaternion.Inverse(rotation) * direction;
        }

        #endregion

        #region Hierarchy

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get
            {
                var t = this;
                while (t._parent != null) t = t._parent;
                return t;
            }
        }

        public int childCount
        {
            get { return _children.Count; }
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == _parent) return;
            var pos = position;
            var rot = rotation;
            var scale = lossyScale;
            var before = Engine.ActiveBehaviours(_gameObject);
            if (_parent != null) _parent._children.Remove(this);
            _parent = parent;
            if (parent != null) parent._children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                var ps = parent == null ? Vector3.one : parent.lossyScale;
                localScale = new Vector3(ps.x == 0 ? 0 : scale.x / ps.x, ps.y == 0 ? 0 : scale.y / ps.y, ps.z == 0 ? 0 : scale.z / ps.z);
            }
            Engine.ActiveStateChanged(_gameObject, before);
        }

        public Transform GetChild(int index)
        {
            return _children[index];
        }

        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
            {
                Transform next = null;
                foreach (var child in t._children)
                {
                    if (child._gameObject.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public IEnumerator GetEnumerator()
        {
            return _children.ToArray().GetEnumerator();
        }

        #endregion
    }

    public partial class RectTransform : Transform
    {
        /// <summary>
        /// Each layout property is stored on its own here, unlike Unity, where anchoredPosition,
        /// anchoredPosition3D, offsetMin and offsetMax are linked views of one layout, so setting
        /// one moves the others and the local position.
        /// </summary>
        public Vector2 anchoredPosition { get; set; }

        public Vector2 anchorMin { get; set; }

        public Vector2 anchorMax { get; set; }

        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

        public Vector2 offsetMin { get; set; }

        public Vector2 offsetMax { get; set; }

        public Vector3 anchoredPosition3D { get; set; }
    }
}
