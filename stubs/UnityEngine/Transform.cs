// Stand-in for UnityEngine.Transform: parent and children, local and world position, rotation
// and scale; setting parent keeps the world pose.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        Vector3 localPos;
        Quaternion localRot = Quaternion.identity;
        Vector3 localScl = Vector3.one;
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Quaternion localRotation { get => localRot; set => localRot = value; }
        public Vector3 localScale { get => localScl; set => localScl = value; }

        internal void SetLocal(Vector3 p, Quaternion r, Vector3 s) { localPos = p; localRot = r; localScl = s; }

        public Transform parent { get => parentTransform; set => SetParent(value, true); }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 p = position; Quaternion r = rotation; Vector3 s = lossyScale;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (!worldPositionStays) return;
            position = p;
            rotation = r;
            Vector3 ps = newParent == null ? Vector3.one : newParent.lossyScale;
            localScl = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
        }

        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        /// <summary>World position, rotation and scale in one walk up the tree.</summary>
        internal void GetWorld(out Vector3 p, out Quaternion r, out Vector3 s)
        {
            if (parentTransform == null) { p = localPos; r = localRot; s = localScl; return; }
            parentTransform.GetWorld(out Vector3 pp, out Quaternion pr, out Vector3 ps);
            p = pp + pr * Vector3.Scale(ps, localPos);
            r = pr * localRot;
            s = Vector3.Scale(ps, localScl);
        }

        public Vector3 position
        {
            get => parentTransform == null ? localPos : parentTransform.TransformPoint(localPos);
            set => localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentTransform == null ? localRot : parentTransform.rotation * localRot;
            set => localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        /// <summary>
        /// Scales multiply axis by axis without regard to rotation. With a rotated parent of uneven
        /// scale this differs from Unity, which takes lossyScale from the world matrix: a parent
        /// scaled (2, 1, 1) and turned 90° about z gives an unrotated child (2, 1, 1) here but
        /// about (1, 2, 1) in Unity.
        /// </summary>
        public Vector3 lossyScale => parentTransform == null ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl);
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(rotation) * (p - position);
            Vector3 s = lossyScale;
            return new Vector3(Div(l.x, s.x), Div(l.y, s.y), Div(l.z, s.z));
        }

        /// <summary>Moves along the transform's own axes.</summary>
        public void Translate(Vector3 translation) => position += rotation * translation;
        public void Rotate(float x, float y, float z) => localRot = localRot * Quaternion.Euler(x, y, z);

        /// <summary>A direct child by name, active or not.</summary>
        public Transform FindChild(string name) => children.FirstOrDefault(c => c.name == name);

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }
}
