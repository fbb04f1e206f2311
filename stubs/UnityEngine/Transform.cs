// Stand-in for Unity's engine: Transform and RectTransform (a TRS hierarchy), RectTransformUtility.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Vector3 localPos;
        internal Quaternion localRot = Quaternion.identity;
        internal Vector3 localScl = Vector3.one;
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Quaternion localRotation { get => localRot; set => localRot = value; }
        public Vector3 localScale { get => localScl; set => localScl = value; }
        public Vector3 localEulerAngles { get => localRot.eulerAngles; set => localRot = Quaternion.Euler(value); }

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

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

        internal Vector3 lossyScale => parentTransform == null ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl);

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 inParent = localRot * Vector3.Scale(localScl, p) + localPos;
            return parentTransform == null ? inParent : parentTransform.TransformPoint(inParent);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 inParent = parentTransform == null ? p : parentTransform.InverseTransformPoint(p);
            return Vector3.Divide(Quaternion.Inverse(localRot) * (inParent - localPos), localScl);
        }

        public Transform parent { get => parentTransform; set => SetParent(value, true); }
        public int childCount => children.Count;
        /// <summary>
        /// An index out of range throws the List's ArgumentOutOfRangeException in this stub.
        /// Unity's GetChild throws a UnityException, "Transform child out of bounds".
        /// </summary>
        public Transform GetChild(int index) => children[index];

        /// <summary>With worldPositionStays the world position, rotation and scale are kept; else the local values.</summary>
        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            if (p == parentTransform) return;
            for (var t = p; t != null; t = t.parentTransform)
                if (t == this) { Debug.LogError("Cannot make a transform a child of itself or its descendants."); return; }
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            bool wasActive = gameObject.activeInHierarchy;
            var old = parentTransform;
            old?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                localScale = p == null ? ws : Vector3.Divide(ws, p.lossyScale);
            }
            if (wasActive != gameObject.activeInHierarchy) EngineLoop.SetTreeActive(gameObject, !wasActive, false);
            EngineLoop.Notify(gameObject, "OnTransformParentChanged");
            if (old != null) EngineLoop.Notify(old.gameObject, "OnTransformChildrenChanged");
            if (p != null) EngineLoop.Notify(p.gameObject, "OnTransformChildrenChanged");
        }

        internal virtual void CopyLocalTo(Transform other)
        {
            other.localPos = localPos;
            other.localRot = localRot;
            other.localScl = localScl;
        }

        /// <summary>Swaps this transform for another (a RectTransform added to a plain object).</summary>
        internal void ReplaceWith(Transform other)
        {
            CopyLocalTo(other);
            other.gameObject = gameObject;
            other.parentTransform = parentTransform;
            if (parentTransform != null) parentTransform.children[parentTransform.children.IndexOf(this)] = other;
            other.children.AddRange(children);
            foreach (var c in children) c.parentTransform = other;
            gameObject.components[gameObject.components.IndexOf(this)] = other;
            gameObject.transform = other;
            destroyed = true;
        }
    }

    /// <summary>Anchors sit at the parent's centre, so anchoredPosition is the local x and y, and
    /// rect is sizeDelta placed around the pivot.</summary>
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

        public Vector2 anchoredPosition
        {
            get => new Vector2(localPos.x, localPos.y);
            set => localPos = new Vector3(value.x, value.y, localPos.z);
        }

        public Vector3 anchoredPosition3D { get => localPos; set => localPos = value; }

        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);

        internal override void CopyLocalTo(Transform other)
        {
            base.CopyLocalTo(other);
            if (other is RectTransform r) { r.sizeDelta = sizeDelta; r.pivot = pivot; }
        }
    }

    public static class RectTransformUtility
    {
        /// <summary>The stand-in's cameras look straight at the canvas: a world point's x and y are its screen point.</summary>
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) => new Vector2(worldPoint.x, worldPoint.y);
    }
}
