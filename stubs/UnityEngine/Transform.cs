// Plain stand-in for the Unity engine: Transform, written for this project from what its scripts
// call. A child's world position follows its parent's position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        Vector3 localPos;
        Quaternion localRot = Quaternion.identity;
        Vector3 localSc = Vector3.one;

        // World values, refreshed when this transform or a parent changes.
        static int nextStamp;
        internal int stamp;
        bool dirty = true;
        Vector3 worldPos;
        Quaternion worldRot;
        Vector3 worldScale;

        void Refresh()
        {
            if (!dirty) return;
            if (parentTransform == null)
            {
                worldPos = localPos;
                worldRot = localRot;
                worldScale = localSc;
            }
            else
            {
                parentTransform.Refresh();
                worldPos = parentTransform.TransformPoint(localPos);
                worldRot = parentTransform.worldRot * localRot;
                worldScale = Vector3.Scale(parentTransform.worldScale, localSc);
            }
            dirty = false;
        }

        void Changed()
        {
            if (dirty) return;
            dirty = true;
            stamp = ++nextStamp;
            foreach (Transform child in children) child.Changed();
        }

        internal Vector3 TransformPoint(Vector3 p)
        {
            Refresh();
            return worldPos + worldRot * Vector3.Scale(worldScale, p);
        }

        Vector3 InverseTransformPoint(Vector3 p)
        {
            Refresh();
            Vector3 v = Quaternion.Inverse(worldRot) * (p - worldPos);
            return new Vector3(Divide(v.x, worldScale.x), Divide(v.y, worldScale.y), Divide(v.z, worldScale.z));
        }

        static float Divide(float a, float b) { return b == 0 ? 0 : a / b; }

        internal Vector3 lossyScale { get { Refresh(); return worldScale; } }

        public Vector3 position
        {
            get { Refresh(); return worldPos; }
            set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Vector3 localPosition
        {
            get { return localPos; }
            set { localPos = value; Changed(); }
        }

        public Quaternion rotation
        {
            get { Refresh(); return worldRot; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Quaternion localRotation
        {
            get { return localRot; }
            set { localRot = value; Changed(); }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } }
        public Vector3 localEulerAngles { get { return localRot.eulerAngles; } }

        public Vector3 localScale
        {
            get { return localSc; }
            set { localSc = value; Changed(); }
        }

        public Transform parent { get { return parentTransform; } }

        /// <summary>Keeps the world position, rotation and scale, as the engine does by default.</summary>
        public void SetParent(Transform newParent)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scale = lossyScale;
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
            dirty = false;
            Changed();
            position = pos;
            rotation = rot;
            Vector3 parentScale = newParent == null ? Vector3.one : newParent.lossyScale;
            localScale = new Vector3(Divide(scale.x, parentScale.x), Divide(scale.y, parentScale.y), Divide(scale.z, parentScale.z));
        }

        internal void Detach()
        {
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = null;
        }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public Transform Find(string childName)
        {
            // Only direct children with this exact name are checked, so an argument holding a
            // slash finds nothing here; Unity's Transform.Find treats slashes as a path to a
            // deeper descendant.
            foreach (Transform child in children)
            {
                if (child.name == childName) return child;
            }
            return null;
        }

        public Transform FindChild(string childName) { return Find(childName); }

        public void Rotate(Vector3 eulers) { localRotation = localRot * Quaternion.Euler(eulers); }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            position = position + translation;
        }

        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
    }
}
