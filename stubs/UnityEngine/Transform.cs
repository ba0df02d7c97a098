// Stand-in for the Unity engine's Transform, without rotation: world position = parent's world
// position + parent's world scale × localPosition, component by component.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        // Setting the parent keeps the world position and scale, as Unity does.
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 worldPosition = position, worldScale = lossyScale;
                SetParent(value);
                position = worldPosition;
                localScale = Divide(worldScale, ParentScale);
            }
        }

        internal void SetParent(Transform value)
        {
            if (!(parentTransform is null)) parentTransform.children.Remove(this);
            parentTransform = value;
            if (!(value is null)) value.children.Add(this);
        }

        Vector3 ParentScale { get { return parentTransform is null ? Vector3.one : parentTransform.lossyScale; } }

        public Vector3 lossyScale { get { return Vector3.Scale(ParentScale, localScale); } }

        public Vector3 position
        {
            get { return parentTransform is null ? localPosition : parentTransform.position + Vector3.Scale(ParentScale, localPosition); }
            set { localPosition = parentTransform is null ? value : Divide(value - parentTransform.position, ParentScale); }
        }

        static Vector3 Divide(Vector3 a, Vector3 b) { return new Vector3(a.x / b.x, a.y / b.y, a.z / b.z); }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        /// <summary>
        /// Only direct children are searched, by exact name; a path with '/' finds nothing here,
        /// unlike Unity, whose Find walks such a path.
        /// </summary>
        public Transform Find(string name) { return children.Find(child => child.name == name); }

        public Transform FindChild(string name) { return Find(name); }
    }
}
