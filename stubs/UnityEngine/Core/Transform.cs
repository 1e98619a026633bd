// Stand-in for Unity's Transform and RectTransform: hierarchy and plain positions, no rotation or scale maths (the engine is not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        [NonSerialized] internal Transform parentTransform;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        private Vector3 local = Vector3.zero;

        public Transform parent
        {
            get { return parentTransform; }
        }

        public Transform root
        {
            get { return parentTransform == null ? this : parentTransform.root; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Vector3 localPosition
        {
            get { return local; }
            set { local = value; }
        }

        /// <summary>The parent's position plus the local one.</summary>
        public Vector3 position
        {
            get { return parentTransform == null ? local : parentTransform.position + local; }
            set { local = parentTransform == null ? value : value - parentTransform.position; }
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (newParent == parentTransform)
                return;
            Vector3 world = position;
            GameObject.ChangeHierarchy(gameObject, () =>
            {
                if (parentTransform != null)
                    parentTransform.children.Remove(this);
                parentTransform = newParent;
                if (newParent != null)
                    newParent.children.Add(this);
            });
            if (worldPositionStays)
                position = world;
        }

        /// <summary>This object's GameObject and all below it, parents first.</summary>
        internal IEnumerable<GameObject> Subtree()
        {
            yield return gameObject;
            foreach (Transform child in children.ToArray())
            {
                foreach (GameObject go in child.Subtree())
                    yield return go;
            }
        }
    }

    public sealed class RectTransform : Transform
    {
        public enum Edge { Left = 0, Right = 1, Top = 2, Bottom = 3 }
        public enum Axis { Horizontal = 0, Vertical = 1 }

        private Vector2 size = Vector2.zero;
        private float[] insets = new float[4];

        public Vector2 sizeDelta
        {
            get { return size; }
            set { size = value; }
        }

        /// <summary>The rectangle from sizeDelta, centred on the pivot.</summary>
        public Rect rect
        {
            get { return new Rect(-size.x / 2f, -size.y / 2f, size.x, size.y); }
        }

        /// <summary>The inset last set from an edge, kept readable so that a layout can be checked.</summary>
        public float GetInset(Edge edge)
        {
            return insets[(int)edge];
        }

        public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
        {
            insets[(int)edge] = inset;
            bool vertical = edge == Edge.Top || edge == Edge.Bottom;
            SetSizeWithCurrentAnchors(vertical ? Axis.Vertical : Axis.Horizontal, size);
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            if (axis == Axis.Vertical)
                this.size.y = size;
            else
                this.size.x = size;
        }
    }
}
