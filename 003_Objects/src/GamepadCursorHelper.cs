/*
 * Holds one navigable item's data for GamepadCursor: its highlight, direction links to other item
 * indices, saved position and state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class GamepadCursorHelper {
    
    [Header("Highlight")]
    
    [SerializeField]
    public Image highlight;

    /// <summary>
    /// When true the cursor recolors the highlight; when false it toggles the highlight's
    /// CanvasGroup alpha instead.
    /// </summary>
    [SerializeField]
    public bool highlightImage;

    [SerializeField] 
    public bool disableHighlight;

    [Header("Navigation")]
    
    [SerializeField]
    public List<GamepadNavigation> explicitNavigations;

    [SerializeField]
    public Vector3 originalPos;

    [Header("Item State")]

    [SerializeField]
    public GameObject item;

    [SerializeField]
    public GamepadCursorItemState itemState;
    
}
