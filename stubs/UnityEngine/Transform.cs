// Stand-in for the Unity engine (UnityEngine): Transform (position, rotation, scale, parent and children) and RectTransform.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps a tree of transforms in which each node stores only local position, rotation and
    /// scale, plus its parent and an ordered child list; world position, rotation and scale are
    /// worked out by walking up through the parents. SetParent records the world pose first so it
    /// can restore it under the new parent when asked, then calls Engine.SyncTree.
    /// </summary>
    public enum Space
    {
        World = 0,
        Self = 1,
    }

    public class Transform : Component, IEnumerable
    {
        internal Vector3 localPositionValue = Vector3.zero;
        internal Quaternion localRotationValue = Quaternion.identity;
        internal Vector3 localScaleValue = Vector3.one;
        internal Transform parentRef;
        internal readonly List<Transform> children = new List<Transform>();

        internal Transform() { }

        // ---- Local values

        public Vector3 localPosition
        {
            get => localPositionValue;
            set => localPositionValue = value;
        }

        public Vector3 localScale
        {
            get => localScaleValue;
            set => localScaleValue = value;
        }

        /// <summary>
        /// Only a setter exists in this stub; Unity's localEulerAngles can also be read.
        /// </summary>
        public Vector3 localEulerAngles
        {
            set => localRotationValue = Quaternion.Euler(value);
        }

        // ---- World values

        public Vector3 position
        {
            get => parentRef == null ? localPositionValue : parentRef.TransformPoint(localPositionValue);
            set => localPositionValue = parentRef == null ? value : parentRef.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentRef == null ? localRotationValue : parentRef.rotation * localRotationValue;
            set => localRotationValue = parentRef == null ? value : Quaternion.Inverse(parentRef.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        // The scales multiplied up the hierarchy (rotation ignored).
        public Vector3 lossyScale => parentRef == null ? localScaleValue : Vector3.Scale(parentRef.lossyScale, localScaleValue);

        // Setting the object's green axis turns the object so its up points that way.
        public Vector3 up
        {
            // This stub can only set up; Unity's Transform.up can also be read to give the
            // object's current up axis.
            set => rotation = Quaternion.FromToRotation(Vector3.up, value);
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 p = localPositionValue + localRotationValue * Vector3.Scale(localScaleValue, point);
            return parentRef == null ? p : parentRef.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = parentRef == null ? point : parentRef.InverseTransformPoint(point);
            p = Quaternion.Inverse(localRotationValue) * (p - localPositionValue);
            return new Vector3(Divide(p.x, localScaleValue.x), Divide(p.y, localScaleValue.y), Divide(p.z, localScaleValue.z));
        }

        private static float Divide(float a, float b) => b == 0f ? 0f : a / b;

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            Quaternion turn = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) localRotationValue = localRotationValue * turn;
            else rotation = turn * rotation;
        }

        // ---- Hierarchy

        public Transform parent => parentRef;

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.parentRef != null) t = t.parentRef;
                return t;
            }
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent) => SetParent(newParent, true);

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (newParent == null) newParent = null; // a destroyed parent counts as none
            if (ReferenceEquals(newParent, parentRef)) return;
            for (Transform t = newParent; t != null; t = t.parentRef)
            {
                if (ReferenceEquals(t, this))
                {
                    Debug.LogError("SetParent: '" + name + "' cannot become a child of its own child");
                    return;
                }
            }

            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;

            parentRef?.children.Remove(this);
            parentRef = newParent;
            newParent?.children.Add(this);

            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                Vector3 parentScale = newParent == null ? Vector3.one : newParent.lossyScale;
                localScaleValue = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y),
                    Divide(worldScale.z, parentScale.z));
            }
            Engine.SyncTree(gameObjectRef);
        }

        // A child by name, or a path of names like "a/b" (inactive children are found too).
        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current.children)
                {
                    if (child.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null) return null;
                current = next;
            }
            return current;
        }

        public void SetSiblingIndex(int index)
        {
            // A transform with no parent keeps its place in this stub, whereas Unity reorders root
            // objects within the scene.
            if (parentRef == null) return;
            List<Transform> siblings = parentRef.children;
            siblings.Remove(this);
            siblings.Insert(Mathf.Clamp(index, 0, siblings.Count), this);
        }

        public void SetAsFirstSibling() => SetSiblingIndex(0);

        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }

    public class RectTransform : Transform
    {
        internal Vector2 sizeDeltaValue = new Vector2(100f, 100f);

        internal RectTransform() { }

        // Anchors are not modelled: the anchored position is the local position.
        public Vector2 anchoredPosition
        {
            get => new Vector2(localPositionValue.x, localPositionValue.y);
            set => localPositionValue = new Vector3(value.x, value.y, localPositionValue.z);
        }

        public Vector3 anchoredPosition3D
        {
            get => localPositionValue;
            set => localPositionValue = value;
        }

        public Vector2 sizeDelta
        {
            get => sizeDeltaValue;
            set => sizeDeltaValue = value;
        }
    }
}
