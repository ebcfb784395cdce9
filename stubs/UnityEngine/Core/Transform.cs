// Stand-in for UnityEngine's Transform and RectTransform (no Unity here): parent/children tree, positions (world = parent + local), siblings, Find by path.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPos = new Vector3(0f, 0f, 0f);
        Quaternion localRot = Quaternion.identity;
        Vector3 localScl = new Vector3(1f, 1f, 1f);

        internal Transform() { }

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.parentTransform != null) t = t.parentTransform;
                return t;
            }
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= children.Count) throw new UnityException("Transform child out of bounds");
            return children[index];
        }

        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, parentTransform) || destroyed) return;
            if (p != null && (p.destroyed || p.IsChildOf(this)))
            {
                Debug.LogError("SetParent: cannot parent " + name + " under " + (p == null ? "null" : p.name));
                return;
            }
            GameObject go = gameObject;
            bool before = go.activeInHierarchy;
            Vector3 world = position;
            if (parentTransform != null) parentTransform.children.Remove(this);
            else Engine.RemoveRoot(go);
            parentTransform = p;
            if (p != null) p.children.Add(this);
            else if (!go.isAsset) Engine.AddRoot(go);
            if (worldPositionStays) position = world;
            bool after = go.activeInHierarchy;
            if (before != after) Engine.HierarchyActivityChanged(go, after);
        }

        public bool IsChildOf(Transform p)
        {
            for (Transform t = this; t != null; t = t.parentTransform)
                if (ReferenceEquals(t, p)) return true;
            return false;
        }

        /// <summary>Finds a descendant by a '/' path, inactive ones too. Under a placeholder the missing parts grow as placeholders.</summary>
        public Transform Find(string n)
        {
            if (n == null) return null;
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                t = t.FindChild(part, true);
                if (t == null) return null;
            }
            return t;
        }

        internal Transform FindChild(string childName, bool grow)
        {
            foreach (Transform c in children)
                if (!c.destroyed && c.name == childName) return c;
            if (!grow || !gameObject.isPlaceholder || destroyed) return null;
            return Placeholder.NewChild(this, childName).transform;
        }

        // ---- siblings ----
        List<Transform> SiblingList()
        {
            if (parentTransform != null) return parentTransform.children;
            return null;
        }

        public int GetSiblingIndex()
        {
            List<Transform> s = SiblingList();
            return s != null ? s.IndexOf(this) : Engine.rootList.IndexOf(gameObject);
        }

        public void SetSiblingIndex(int index)
        {
            List<Transform> s = SiblingList();
            if (s != null)
            {
                s.Remove(this);
                s.Insert(Math.Max(0, Math.Min(index, s.Count)), this);
            }
            else if (Engine.rootList.Remove(gameObject))
                Engine.rootList.Insert(Math.Max(0, Math.Min(index, Engine.rootList.Count)), gameObject);
        }

        public void SetAsFirstSibling() { SetSiblingIndex(0); }

        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        // ---- position / rotation / scale ----
        public Vector3 localPosition
        {
            get { return localPos; }
            set { localPos = value; }
        }

        public Vector3 position
        {
            get
            {
                Vector3 p = localPos;
                for (Transform t = parentTransform; t != null; t = t.parentTransform) p = p + t.localPos;
                return p;
            }
            set { localPos = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Quaternion localRotation
        {
            get { return localRot; }
            set { localRot = value; }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
            set { localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localScale
        {
            get { return localScl; }
            set { localScl = value; }
        }

        public void Translate(Vector3 translation) { localPos = localPos + translation; }

        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta = new Vector2(100f, 100f);

        internal RectTransform() { }

        /// <summary>Kept equal to localPosition's x and y (anchors are not laid out here).</summary>
        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        /// <summary>Size from sizeDelta plus the anchors' share of the parent's rect, as Unity computes it.</summary>
        public Rect rect
        {
            get
            {
                float w = sizeDelta.x, h = sizeDelta.y;
                RectTransform p = parent as RectTransform;
                if (p != null && (anchorMax.x != anchorMin.x || anchorMax.y != anchorMin.y))
                {
                    Rect pr = p.rect;
                    w += (anchorMax.x - anchorMin.x) * pr.width;
                    h += (anchorMax.y - anchorMin.y) * pr.height;
                }
                return new Rect(-pivot.x * w, -pivot.y * h, w, h);
            }
        }
    }
}
