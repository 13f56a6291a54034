// Stands in for Unity's Transform (not Unity itself): a hierarchy whose world values follow the parent chain's
// position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        internal Transform()
        {
        }

        public Vector3 localPosition { get; set; }

        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

        // Setting the parent keeps the world position and rotation.
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                // The local scale is left as it is here. Unity also changes the local scale so
                // that the world scale stays the same.
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.toWorld(localPosition); }
            set { localPosition = parentTransform == null ? value : parentTransform.toLocal(value); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public IEnumerator GetEnumerator()
        {
            return children.GetEnumerator();
        }

        // A point in this transform's space, in world space.
        internal Vector3 toWorld(Vector3 point)
        {
            Vector3 inParent = localPosition + localRotation * Vector3.Scale(localScale, point);
            return parentTransform == null ? inParent : parentTransform.toWorld(inParent);
        }

        private Vector3 toLocal(Vector3 point)
        {
            Vector3 inParent = parentTransform == null ? point : parentTransform.toLocal(point);
            Vector3 unscaled = Quaternion.Inverse(localRotation) * (inParent - localPosition);
            return new Vector3(unscaled.x / localScale.x, unscaled.y / localScale.y, unscaled.z / localScale.z);
        }
    }
}
