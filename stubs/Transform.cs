// Stand-in for Unity's Transform and RectTransform: positions relative to the parent's position
// (no rotation, no scaling of child positions), scales multiplied up the chain.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentRaw;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 local;

        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 localPosition { get => local; set => local = value; }

        public Vector3 position
        {
            get => parentRaw == null ? local : parentRaw.position + local;
            set => local = parentRaw == null ? value : value - parentRaw.position;
        }

        public Vector3 lossyScale
        {
            get
            {
                Vector3 s = localScale;
                for (Transform t = parentRaw; t != null; t = t.parentRaw)
                    s = new Vector3(s.x * t.localScale.x, s.y * t.localScale.y, s.z * t.localScale.z);
                return s;
            }
        }

        public Transform parent { get => parentRaw; set => SetParent(value); }

        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            bool wasActive = gameObjectRaw.activeInHierarchy;
            parentRaw?.children.Remove(this);
            parentRaw = newParent;
            newParent?.children.Add(this);
            position = world;
            if (gameObjectRaw.activeInHierarchy) Engine.Awaken(gameObjectRaw);
            else if (wasActive) Engine.StopInactiveRoutines();
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// Only a direct child with exactly that name matches, while Unity's Find also accepts
        /// slash-separated paths.
        /// </summary>
        public Transform Find(string name)
        {
            foreach (Transform child in children)
                if (child.gameObjectRaw.name == name) return child;
            return null;
        }

        internal void ReplaceWith(Transform other)
        {
            other.local = local;
            other.localScale = localScale;
            other.parentRaw = parentRaw;
            if (parentRaw != null) parentRaw.children[parentRaw.children.IndexOf(this)] = other;
            other.children.AddRange(children);
            foreach (Transform child in children) child.parentRaw = other;
            GameObject go = gameObjectRaw;
            go.components[go.components.IndexOf(this)] = other;
            Engine.components[Engine.components.IndexOf(this)] = other;
            other.gameObjectRaw = go;
            go.transformRaw = other;
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
        public Vector2 anchoredPosition { get; set; }
    }
}
