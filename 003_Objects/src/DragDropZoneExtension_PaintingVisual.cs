using UnityEngine;

/// <summary>Marks a drop zone as a painting's visual: a brush dragged over it paints the picture.</summary>
public class DragDropZoneExtension_PaintingVisual : MonoBehaviour
{
}
