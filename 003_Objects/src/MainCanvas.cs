using UnityEngine;

/// <summary>The game's main canvas and the rect the task panels open in.</summary>
public class MainCanvas : Singleton<MainCanvas>
{
    [SerializeField] private Canvas canvas;
    [SerializeField] private RectTransform taskPanelRect;

    /// <summary>The main canvas (the canvas this sits on when none is set).</summary>
    public Canvas Canvas => canvas != null ? canvas : canvas = GetComponentInParent<Canvas>();

    /// <summary>The rect the task panels open in (the canvas's own when none is set).</summary>
    public RectTransform TaskPanelRect => taskPanelRect != null ? taskPanelRect : Canvas != null ? (RectTransform)Canvas.transform : null;

    public RectTransform TaskPanelRectTransform => TaskPanelRect;
}
