// Stand-in for UnityEngine.Transform: a 2D transform (position, z rotation, scale, parent and
// children). A negative x scale mirrors the children; `up` and Rotate work on the z angle.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component
    {
        readonly List<Transform> children = new List<Transform>();
        internal float angle;
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Transform parent { get; private set; }

        public Transform root => parent == null ? this : parent.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// Keeps only the world position; Unity's SetParent by default also keeps world rotation
        /// and scale.
        /// </summary>
        public void SetParent(Transform p)
        {
            Vector3 world = position;
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
            position = world;
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.TransformPoint(localPosition);
            set => localPosition = parent == null ? value : parent.InverseTransformPoint(value);
        }

        internal Vector3 lossyScale => parent == null ? localScale : Scale(parent.lossyScale, localScale);

        float worldAngle => angle + (parent == null ? 0 : parent.worldAngle);

        public Vector3 up
        {
            get => Turn(new Vector3(0, 1), worldAngle);
            set
            {
                if (value.x == 0 && value.y == 0) return;
                angle = (float)(Math.Atan2(-value.x, value.y) * 180 / Math.PI) - (parent == null ? 0 : parent.worldAngle);
            }
        }

        public void Rotate(Vector3 eulers) => angle += eulers.z;

        public void Translate(Vector3 translation, Space relativeTo = Space.Self)
            => position += relativeTo == Space.World ? translation : Turn(translation, worldAngle);

        internal Vector3 TransformPoint(Vector3 p)
        {
            Vector3 q = localPosition + Turn(Scale(localScale, p), angle);
            return parent == null ? q : parent.TransformPoint(q);
        }

        Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 q = Turn((parent == null ? p : parent.InverseTransformPoint(p)) - localPosition, -angle);
            return new Vector3(Divide(q.x, localScale.x), Divide(q.y, localScale.y), Divide(q.z, localScale.z));
        }

        static float Divide(float a, float b) => b == 0 ? 0 : a / b;

        static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);

        static Vector3 Turn(Vector3 v, float degrees)
        {
            double r = degrees * Math.PI / 180, c = Math.Cos(r), s = Math.Sin(r);
            return new Vector3((float)(v.x * c - v.y * s), (float)(v.x * s + v.y * c), v.z);
        }
    }
}
