// Stand-in for UnityEngine.Transform and RectTransform: a parent/child hierarchy with local position,
// rotation and scale, kept in memory.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> Children = new List<Transform>();
        private Transform _parent;

        /// <summary>
        /// These are plain fields, while Unity has properties, so localPosition.x can be assigned
        /// directly here, which Unity rejects at compile time.
        /// </summary>
        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent
        {
            get => _parent;
            set => SetParent(value);
        }

        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.TransformPoint(localPosition);
            set => localPosition = _parent == null ? value : _parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => _parent == null ? localRotation : _parent.rotation * localRotation;
            set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        public Vector3 lossyScale => _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);

        public int childCount => Existing().Count;

        public Vector3 TransformPoint(Vector3 point)
        {
            var p = localRotation * Vector3.Scale(localScale, point) + localPosition;
            return _parent == null ? p : _parent.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            var p = _parent == null ? point : _parent.InverseTransformPoint(point);
            p = Quaternion.Inverse(localRotation) * (p - localPosition);
            return new Vector3(Div(p.x, localScale.x), Div(p.y, localScale.y), Div(p.z, localScale.z));
        }

        private static float Div(float a, float b) => b == 0 ? 0 : a / b;

        public void SetParent(Transform newParent) => SetParent(newParent, true);

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            var wasActive = gameObject.activeInHierarchy;
            var worldPos = position;
            var worldRot = rotation;
            var worldScale = lossyScale;

            if (_parent != null) _parent.Children.Remove(this);
            else Host.Roots.Remove(gameObject);
            _parent = newParent;
            if (_parent != null) _parent.Children.Add(this);
            else Host.Roots.Add(gameObject);

            if (worldPositionStays)
            {
                position = worldPos;
                rotation = worldRot;
                var ps = _parent == null ? new Vector3(1, 1, 1) : _parent.lossyScale;
                localScale = new Vector3(Div(worldScale.x, ps.x), Div(worldScale.y, ps.y), Div(worldScale.z, ps.z));
            }

            var isActive = gameObject.activeInHierarchy;
            if (!wasActive && isActive) Host.AwakeTree(gameObject);
            if (wasActive && !isActive) Host.StopCoroutinesTree(gameObject);
        }

        /// <summary>
        /// Finds a child by name or by a path of names joined with '/'. Scenes are not written, so a
        /// missing child is created, standing in for what the scene would hold.
        /// </summary>
        public Transform Find(string n)
        {
            var current = this;
            foreach (var part in n.Split('/'))
            {
                var child = current.Existing().FirstOrDefault(x => x.gameObject.name == part);
                if (child == null)
                {
                    child = new GameObject(part).transform;
                    child.SetParent(current, false);
                }

                current = child;
            }

            return current;
        }

        public Transform GetChild(int index) => Existing()[index];

        internal List<Transform> Existing() => Children.Where(x => !x.gameObject.destroyed).ToList();

        public IEnumerator GetEnumerator() => Existing().GetEnumerator();
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// Reads and writes the x and y of localPosition and ignores anchors and pivot, unlike
        /// Unity, where anchoredPosition is measured from the anchor reference point.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }
}
