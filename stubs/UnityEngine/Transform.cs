// Stand-in for Unity's Transform and RectTransform: local values, the parent chain and the moves the scripts make.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get { return parentTransform; } set { SetParent(value, true); } }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
            set { localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public void SetParent(Transform parent) { SetParent(parent, true); }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = parent;
            if (parent != null) parent.children.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        public void Translate(float x, float y, float z, Space relativeTo)
        {
            Vector3 move = new Vector3(x, y, z);
            position += relativeTo == Space.Self ? rotation * move : move;
        }

        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo)
        {
            Quaternion turn = Quaternion.Euler(xAngle, yAngle, zAngle);
            if (relativeTo == Space.Self) localRotation = localRotation * turn;
            else rotation = turn * rotation;
        }

        public void LookAt(Transform target)
        {
            Vector3 direction = target.position - position;
            if (direction.sqrMagnitude > 0) rotation = Quaternion.LookRotation(direction);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 offsetMin;
        public Vector2 offsetMax;
    }
}
