using UnityEngine;
using UnityEngine.UI;

public class Potion : MonoBehaviour
{
    [SerializeField]
    private Image outlineImage;
    [SerializeField]
    private Image highlightImage;
    public Image[] liquidImages;

    /// <summary>
    /// Every Potion member is shown as a stub, so IsFull never blocks a pour here.
    /// </summary>
    public bool IsFull => false;

    public void SetColor(Color color) {}
    public void SetColor(Color[] colors) {}

    public void SetEmpty() {}

    public void SetHighlight(bool isHighlighted) {}

    public void AddLiquid(Color color) {}

    public void RemoveLiquid() {}
}
