// Stand-in for Unity's UnityEngine.UI layout: the horizontal and vertical layout groups place their children in a row
// or a column (each child keeping its size) and the grid its children in its cells; ContentSizeFitter and LayoutElement
// are plain components keeping their settings; LayoutUtility reads the preferred sizes the components on a rectangle report.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public interface ILayoutElement
    {
        float minWidth { get; }
        float preferredWidth { get; }
        float minHeight { get; }
        float preferredHeight { get; }
    }

    public abstract class LayoutGroup : UIBehaviour
    {
        [SerializeField] protected RectOffset m_Padding = new RectOffset();
        public RectOffset padding { get => m_Padding; set => m_Padding = value; }
        public virtual void CalculateLayoutInputHorizontal() { }
        public virtual void CalculateLayoutInputVertical() { }
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing { get; set; }

        /// <summary>
        /// Lays out the children each frame, after the frame's changes (as the canvas's layout pass does): the active ones
        /// not ignoring layout nor destroyed at the frame's end, in their order, from the group's upper left corner inside its padding, in a row (horizontal) or a column
        /// (vertical), each keeping its own size, spacing apart.
        /// </summary>
        protected virtual void LateUpdate()
        {
            if (!(transform is RectTransform group)) return;
            bool row = this is HorizontalLayoutGroup;
            Rect area = group.rect;
            float along = row ? padding.left : padding.top;
            foreach (Transform t in transform)
            {
                if (!t.gameObject.activeSelf || !(t is RectTransform child) || EngineLoop.DestroyPending(t.gameObject)) continue;
                LayoutElement element = child.GetComponent<LayoutElement>();
                if (element != null && element.ignoreLayout) continue;
                Vector2 size = child.rect.size;
                float x = area.xMin + (row ? along : padding.left) + size.x * child.pivot.x;
                float y = area.yMax - (row ? padding.top : along) - size.y * (1f - child.pivot.y);
                child.localPosition = new Vector3(x, y, child.localPosition.z);
                along += (row ? size.x : size.y) + spacing;
            }
        }
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    public class GridLayoutGroup : LayoutGroup
    {
        public enum Constraint { Flexible, FixedColumnCount, FixedRowCount }

        public Vector2 cellSize { get; set; } = new Vector2(100f, 100f);
        public Vector2 spacing { get; set; }
        [SerializeField] private Constraint m_Constraint;
        [SerializeField] private int m_ConstraintCount = 2;
        // The number of columns when they are fixed, else none.
        public int fixedColumnCount => m_Constraint == Constraint.FixedColumnCount ? m_ConstraintCount : 0;

        public override void CalculateLayoutInputHorizontal() => Arrange();

        // Laid out as the frame ends (the layout pass), so children added this frame take their cells.
        private void LateUpdate() => Arrange();

        // The active children, in order, fill cells of cellSize row by row from the upper left corner (inside the
        // padding, spacing between cells): as many columns as fit the width, or as the constraint fixes.
        private void Arrange()
        {
            var rect = transform as RectTransform;
            if (rect == null) return;
            var children = new System.Collections.Generic.List<RectTransform>();
            foreach (Transform child in rect)
                if (child is RectTransform r && child.gameObject.activeSelf && !(child.GetComponent<LayoutElement>() is LayoutElement e && e.ignoreLayout))
                    children.Add(r);
            if (children.Count == 0) return;
            int columns = m_Constraint == Constraint.FixedColumnCount ? m_ConstraintCount
                : m_Constraint == Constraint.FixedRowCount ? Mathf.CeilToInt(children.Count / (float)Mathf.Max(1, m_ConstraintCount))
                : Mathf.FloorToInt((rect.rect.width - padding.horizontal + spacing.x + 0.001f) / (cellSize.x + spacing.x));
            columns = Mathf.Max(1, columns);
            Rect area = rect.rect;
            for (int i = 0; i < children.Count; i++)
            {
                RectTransform child = children[i];
                child.sizeDelta = cellSize;
                float x = area.xMin + padding.left + (i % columns) * (cellSize.x + spacing.x) + cellSize.x * child.pivot.x;
                float y = area.yMax - padding.top - (i / columns) * (cellSize.y + spacing.y) - cellSize.y * (1f - child.pivot.y);
                child.localPosition = new Vector3(x, y, child.localPosition.z);
            }
        }
    }

    public class ContentSizeFitter : UIBehaviour { }

    public class LayoutElement : UIBehaviour, ILayoutElement
    {
        public bool ignoreLayout { get; set; }
        public float minWidth { get; set; } = -1f;
        public float minHeight { get; set; } = -1f;
        public float preferredWidth { get; set; } = -1f;
        public float preferredHeight { get; set; } = -1f;
    }

    public static class LayoutUtility
    {
        // The largest minimum or preferred size that an enabled layout element on rect reports on the axis (0 = width).
        private static float PreferredOnAxis(RectTransform rect, int axis)
        {
            float size = 0f;
            foreach (ILayoutElement element in rect.GetComponents<ILayoutElement>())
            {
                if (element is Behaviour b && !b.isActiveAndEnabled) continue;
                if (element is LayoutElement le && le.ignoreLayout) continue;
                size = Mathf.Max(size, axis == 0 ? element.minWidth : element.minHeight, axis == 0 ? element.preferredWidth : element.preferredHeight);
            }
            return size;
        }

        // The callers read the preferred size as a vector (x = width, y = height) and take the axis they ask for.
        public static Vector2 GetPreferredSize(RectTransform rect, int axis) => new Vector2(PreferredOnAxis(rect, 0), PreferredOnAxis(rect, 1));

        public static float GetPreferredWidth(RectTransform rect) => PreferredOnAxis(rect, 0);
    }

    public static class LayoutRebuilder
    {
        // Runs the layout pass of the groups under layoutRoot, children first.
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
            if (layoutRoot == null) return;
            LayoutGroup[] groups = layoutRoot.GetComponentsInChildren<LayoutGroup>();
            for (int i = groups.Length - 1; i >= 0; i--) groups[i].CalculateLayoutInputHorizontal();
            for (int i = groups.Length - 1; i >= 0; i--) groups[i].CalculateLayoutInputVertical();
        }
    }
}
