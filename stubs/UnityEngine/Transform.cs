// Stand-in for UnityEngine.Transform and RectTransform, written for this project: a parent, ordered
// children and a local position, rotation and scale, from which the world position and rotation follow.
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;
        [SerializeField] private Vector3 m_LocalPosition;
        [SerializeField] private Quaternion m_LocalRotation = Quaternion.identity;
        [SerializeField] private Vector3 m_LocalScale = Vector3.one;

        public Transform parent { get => parentTransform; set => SetParent(value); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        /// <summary>
        /// Unlike Unity, whose SetParent and parent setter keep the world position, rotation and
        /// scale by default, this stub keeps the local values, so the world pose follows the new
        /// parent.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            if (parentTransform == newParent) return;
            if (parentTransform != null) parentTransform.children.Remove(this);
            else SceneManager.RemoveRoot(gameObject);
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
            else SceneManager.AddRoot(gameObject);
            Lifecycle.Refresh(gameObject);
        }

        /// <summary>
        /// A root transform throws here, as it has no parent list, unlike Unity, which reorders the
        /// scene's root objects.
        /// </summary>
        public void SetSiblingIndex(int index)
        {
            var list = parentTransform.children;
            list.Remove(this);
            list.Insert(System.Math.Min(index, list.Count), this);
        }

        public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
        public Quaternion localRotation { get => m_LocalRotation; set => m_LocalRotation = value; }
        public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }

        private Vector3 LossyScale => parentTransform == null ? m_LocalScale : Vector3.Scale(parentTransform.LossyScale, m_LocalScale);

        public Vector3 position
        {
            get => parentTransform == null ? m_LocalPosition
                : parentTransform.position + parentTransform.rotation * Vector3.Scale(parentTransform.LossyScale, m_LocalPosition);
            set => m_LocalPosition = parentTransform == null ? value
                : Vector3.Unscale(Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position), parentTransform.LossyScale);
        }

        public Quaternion rotation
        {
            get => parentTransform == null ? m_LocalRotation : parentTransform.rotation * m_LocalRotation;
            set => m_LocalRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        /// <summary>Moves along the object's own axes.</summary>
        public void Translate(Vector3 translation) => position += rotation * translation;

        /// <summary>Turns about an axis of the object's own, by degrees.</summary>
        public void Rotate(Vector3 axis, float angle) => m_LocalRotation = m_LocalRotation * Quaternion.AngleAxis(angle, axis);
    }

    public class RectTransform : Transform
    {
        [SerializeField] private Vector2 m_SizeDelta = new Vector2(100, 100);

        public Vector2 sizeDelta { get => m_SizeDelta; set => m_SizeDelta = value; }

        /// <summary>The rectangle about the pivot, which sits at its centre.</summary>
        public Rect rect => new Rect(-m_SizeDelta.x / 2, -m_SizeDelta.y / 2, m_SizeDelta.x, m_SizeDelta.y);
    }
}
