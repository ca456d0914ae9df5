// Stand-in for the Unity engine (UnityEngine): Transform. Local position, rotation and scale under
// a parent; the world pose goes through the parents; setting parent keeps the world pose.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform up;

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent
        {
            get { return up; }
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                Vector3 s = lossyScale;
                SetParentLocal(value);
                position = p;
                rotation = r;
                Vector3 ps = up == null ? Vector3.one : up.lossyScale;
                localScale = new Vector3(Divide(s.x, ps.x), Divide(s.y, ps.y), Divide(s.z, ps.z));
            }
        }

        public Transform root { get { return up == null ? this : up.root; } }

        /// <summary>Moves this under p, keeping the local pose.</summary>
        internal void SetParentLocal(Transform p)
        {
            up?.children.Remove(this);
            up = p;
            p?.children.Add(this);
        }

        public Vector3 position
        {
            get { return up == null ? localPosition : up.TransformPoint(localPosition); }
            set { localPosition = up == null ? value : up.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return up == null ? localRotation : up.rotation * localRotation; }
            set { localRotation = up == null ? value : Quaternion.Inverse(up.rotation) * value; }
        }

        internal Vector3 lossyScale { get { return up == null ? localScale : Vector3.Scale(up.lossyScale, localScale); } }

        internal Vector3 TransformPoint(Vector3 p)
        {
            Vector3 inParent = localPosition + localRotation * Vector3.Scale(localScale, p);
            return up == null ? inParent : up.TransformPoint(inParent);
        }

        internal Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 inParent = up == null ? p : up.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(localRotation) * (inParent - localPosition);
            return new Vector3(Divide(v.x, localScale.x), Divide(v.y, localScale.y), Divide(v.z, localScale.z));
        }

        static float Divide(float a, float b) { return b == 0 ? 0 : a / b; }

        /// <summary>Turns about the object's own axes.</summary>
        public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }

        public void LookAt(Transform target) { rotation = Quaternion.LookRotation(target.position - position); }

        public Transform GetChild(int index) { return children[index]; }

        /// <summary>A direct child by name, inactive ones too.</summary>
        public Transform Find(string name)
        {
            // Names are compared whole here, so a slash-separated path never matches; Unity's
            // Transform.Find follows such a path down through descendants.
            foreach (Transform child in children)
                if (child.name == name) return child;
            return null;
        }

        public Transform FindChild(string name) { return Find(name); }
    }
}
