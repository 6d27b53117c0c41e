using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Serializable so Unity stores and edits each entry inline in the Inspector of the component that
/// holds it.
/// </summary>
[Serializable]
public class GamepadHelper {
    [Header("Highlight")]
    public Image highlight;
    public bool highlightImage;
    public bool disableHighlight;

    [Header("Events")]
    public Button onButtonClick;
    public EventTrigger onEventTriggered;
    public bool ignoreEventTriggerImageRequirement;
    public TaskUIButton onTaskButtonClick;
    public bool isDrop;

    [Header("Navigation")]
    public List<GamepadNavigation> explicitNavigations;
}

[Serializable]
public class GamepadNavigation {
    public GamepadDirection direction;
    public int nextIndex;
    /// <summary>The auto-sorted navigation names the next index target.</summary>
    public int target { get => nextIndex; set => nextIndex = value; }
    /// <summary>
    /// Action fields are not serialized by Unity, so these callbacks must be assigned from code at
    /// runtime.
    /// </summary>
    public Action onBeforeNavigate;
    public Action onNavigate;
}
