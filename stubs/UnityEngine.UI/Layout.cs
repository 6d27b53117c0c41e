// Stand-in for Unity's UnityEngine.UI layout: the horizontal and vertical layout groups place their active
// children in a row or a column after each frame; the grid, ContentSizeFitter and LayoutElement are plain
// components keeping their settings; LayoutUtility reads the preferred sizes the components on a rectangle report.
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

    /// <summary>A row (or column) of the rectangle's active children: each after the last, its size plus the spacing apart, from the padded left (top) edge, centred across.</summary>
    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing { get; set; }

        internal abstract bool Horizontal { get; }

        void LateUpdate()
        {
            if (!(transform is RectTransform group)) return;
            Rect area = group.rect;
            float cursor = Horizontal ? area.xMin + padding.left : area.yMax - padding.top;
            foreach (Transform child in transform)
            {
                if (!child.gameObject.activeSelf || !(child is RectTransform rect)) continue;
                Vector2 size = rect.rect.size;
                child.localPosition = Horizontal
                    ? new Vector3(cursor + size.x * rect.pivot.x, child.localPosition.y, child.localPosition.z)
                    : new Vector3(child.localPosition.x, cursor - size.y * (1f - rect.pivot.y), child.localPosition.z);
                cursor += Horizontal ? size.x + spacing : -(size.y + spacing);
            }
        }
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { internal override bool Horizontal => true; }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { internal override bool Horizontal => false; }

    public class GridLayoutGroup : LayoutGroup
    {
        public enum Constraint { Flexible, FixedColumnCount, FixedRowCount }

        public Vector2 cellSize { get; set; } = new Vector2(100f, 100f);
        public Vector2 spacing { get; set; }
        [SerializeField] private Constraint m_Constraint;
        [SerializeField] private int m_ConstraintCount = 2;
        // The number of columns when they are fixed, else none.
        public int fixedColumnCount => m_Constraint == Constraint.FixedColumnCount ? m_ConstraintCount : 0;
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
