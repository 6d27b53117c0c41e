using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The cursor as a panel that drags items sets it up: the kinds of object it may pick up, the areas
/// it may drop them on, its bounds, its frame and the panel told of pickups.
/// </summary>
public partial class GamepadCursor
{
    private readonly List<Type> draggableTypes = new List<Type>();
    private readonly List<RectTransform> releaseAreas = new List<RectTransform>();
    private IGamepadPickup pickupOwner;

    /// <summary>The cursor's bounds in its frame.</summary>
    public float MaxX, MinX, MaxY, MinY;

    /// <summary>The cursor's image.</summary>
    public Image renderer => cursorImage;

    /// <summary>The cursor's rect.</summary>
    public RectTransform Rect => cursorRect;

    /// <summary>Objects with a component of that kind can be picked up.</summary>
    public void AddDraggableObjects(Type componentType) => draggableTypes.Add(componentType);

    /// <summary>Picked objects can be dropped on these areas.</summary>
    public void AddReleaseObjects(RectTransform[] areas) => releaseAreas.AddRange(areas);

    /// <summary>The cursor starts (shown or not) in the frame, for the panel that is told of its pickups.</summary>
    public void Initialize(bool show, RectTransform frame, IGamepadPickup owner)
    {
        mainFrame = frame;
        pickupOwner = owner;
        gameObject.SetActive(show);
    }
}
