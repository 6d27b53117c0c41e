// Stand-in for the Unity engine: Transform, a GameObject's place in the hierarchy (parent, children, position, rotation, scale).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 m_LocalPosition;
        Quaternion m_LocalRotation = Quaternion.identity;
        Vector3 m_LocalScale = Vector3.one;

        // The world matrices last worked out, kept while no transform's local values or parent changed since (s_Changes).
        static long s_Changes;
        long m_WorldAt = -1, m_InverseAt = -1;
        Matrix4x4 m_World, m_Inverse;

        internal Transform() { }

        public Vector3 localPosition { get => m_LocalPosition; set { m_LocalPosition = value; s_Changes++; } }
        public Quaternion localRotation { get => m_LocalRotation; set { m_LocalRotation = value; s_Changes++; } }
        public Vector3 localScale { get => m_LocalScale; set { m_LocalScale = value; s_Changes++; } }
        public Vector3 localEulerAngles { get => m_LocalRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                long at = s_Changes;
                if (m_WorldAt == at) return m_World;
                m_World = m_Parent == null ? Matrix4x4.TRS(m_LocalPosition, m_LocalRotation, m_LocalScale) : m_Parent.localToWorldMatrix * Matrix4x4.TRS(m_LocalPosition, m_LocalRotation, m_LocalScale);
                m_WorldAt = at;
                return m_World;
            }
        }
        public Matrix4x4 worldToLocalMatrix
        {
            get
            {
                long at = s_Changes;
                if (m_InverseAt == at) return m_Inverse;
                m_Inverse = localToWorldMatrix.inverse;
                m_InverseAt = at;
                return m_Inverse;
            }
        }

        public Vector3 position
        {
            get => m_Parent == null ? m_LocalPosition : m_Parent.localToWorldMatrix.MultiplyPoint3x4(m_LocalPosition);
            set => localPosition = m_Parent == null ? value : m_Parent.worldToLocalMatrix.MultiplyPoint3x4(value);
        }
        /// <summary>Turns the transform so its forward points at the target.</summary>
        public void LookAt(Transform target) => LookAt(target.position);

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 forward = worldPosition - position;
            if (forward.sqrMagnitude > 0f) rotation = Quaternion.LookRotation(forward);
        }

        public Quaternion rotation
        {
            get => m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation;
            set => localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        /// <summary>
        /// Here the world scale is the plain product of local scales up the chain, with rotation
        /// ignored; Unity derives it from the world matrix, so the two differ under a rotated
        /// parent with non-uniform scale.
        /// </summary>
        public Vector3 lossyScale => m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale);

        public Vector3 right { get => rotation * Vector3.right; set => rotation = Quaternion.FromToRotation(Vector3.right, value); }
        public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }
        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }

        public void SetPositionAndRotation(Vector3 position, Quaternion rotation) { this.position = position; this.rotation = rotation; }
        public void SetLocalPositionAndRotation(Vector3 localPosition, Quaternion localRotation) { this.localPosition = localPosition; this.localRotation = localRotation; }

        public void Translate(Vector3 translation, Space relativeTo = Space.Self) =>
            position += relativeTo == Space.World ? translation : TransformDirection(translation);
        public void Translate(float x, float y, float z, Space relativeTo = Space.Self) => Translate(new Vector3(x, y, z), relativeTo);
        public void Translate(Vector3 translation, Transform relativeTo) => position += relativeTo != null ? relativeTo.TransformDirection(translation) : translation;
        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            var q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) localRotation = m_LocalRotation * q;
            else rotation = q * rotation;
        }
        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo = Space.Self) => Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo);
        public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self)
        {
            if (relativeTo == Space.Self) localRotation = m_LocalRotation * Quaternion.AngleAxis(angle, axis);
            else rotation = Quaternion.AngleAxis(angle, axis) * rotation;
        }

        public Vector3 TransformPoint(Vector3 position) => localToWorldMatrix.MultiplyPoint3x4(position);
        public Vector3 TransformPoint(float x, float y, float z) => TransformPoint(new Vector3(x, y, z));
        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
        public Vector3 InverseTransformPoint(Vector3 position) => worldToLocalMatrix.MultiplyPoint3x4(position);
        public Vector3 InverseTransformPoint(float x, float y, float z) => InverseTransformPoint(new Vector3(x, y, z));

        // Hierarchy.
        public Transform parent { get => m_Parent; set => SetParent(value, true); }
        public Transform root { get { var t = this; while (t.m_Parent != null) t = t.m_Parent; return t; } }
        public int childCount => children.Count;

        public void SetParent(Transform parent) => SetParent(parent, true);
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == m_Parent) return;
            for (var p = parent; p != null; p = p.m_Parent)
                if (p == this) { Debug.LogError("Can't set a transform's parent to itself or one of its children."); return; }
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            bool wasActive = gameObject != null && gameObject.activeInHierarchy;
            m_Parent?.children.Remove(this);
            m_Parent = parent;
            s_Changes++;
            parent?.children.Add(this);
            if (parent != null && gameObject != null && parent.gameObject != null && gameObject.sceneHandle != parent.gameObject.sceneHandle)
                gameObject.MoveToScene(parent.gameObject.sceneHandle);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                var ps = parent == null ? Vector3.one : parent.lossyScale;
                localScale = new Vector3(ps.x != 0 ? scale.x / ps.x : scale.x, ps.y != 0 ? scale.y / ps.y : scale.y, ps.z != 0 ? scale.z / ps.z : scale.z);
            }
            if (gameObject != null && !gameObject.destroyed) EngineLoop.ActivationChanged(gameObject, wasActive);
        }

        public Transform GetChild(int index) => children[index];
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (var part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                t = t.children.FirstOrDefault(c => c.gameObject.name == part);
                if (t == null) return null;
            }
            return t;
        }
        public bool IsChildOf(Transform parent) { for (var t = this; t != null; t = t.m_Parent) if (t == parent) return true; return false; }

        List<Transform> Siblings => m_Parent != null ? m_Parent.children : null;
        public int GetSiblingIndex() => Siblings?.IndexOf(this) ?? GameObject.all.Where(g => g.transform.m_Parent == null && g.sceneHandle == gameObject.sceneHandle).Select(g => g.transform).ToList().IndexOf(this);
        public void SetSiblingIndex(int index)
        {
            var list = Siblings;
            // For a root transform this returns without reordering anything, while Unity reorders
            // the scene's root objects.
            if (list == null) return;
            list.Remove(this);
            list.Insert(Mathf.Clamp(index, 0, list.Count), this);
        }
        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        /// <summary>Takes the place of another transform of the same GameObject (a Transform becoming a RectTransform).</summary>
        internal void CopyFrom(Transform old)
        {
            m_LocalPosition = old.m_LocalPosition;
            m_LocalRotation = old.m_LocalRotation;
            m_LocalScale = old.m_LocalScale;
            m_Parent = old.m_Parent;
            s_Changes++;
            if (m_Parent != null) m_Parent.children[m_Parent.children.IndexOf(old)] = this;
            children.AddRange(old.children);
            foreach (var c in children) c.m_Parent = this;
            old.children.Clear();
        }
    }

    public enum Space { World, Self }
}
