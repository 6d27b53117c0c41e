using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The settings panel's navigation: the elements navigated by default, what a popup leaves
/// navigable, the element selected last, the row offset of the sliders, and how rows are walked.
/// </summary>
public partial class GamepadNavHelper
{
    /// <summary>Which kinds of elements navigation keeps (or drops).</summary>
    [System.Serializable]
    public class ElementKinds
    {
        public bool setting = true;
        public bool toggle = true;
        public bool input = true;
        public bool dropdown = true;
    }

    public List<GameObject> defaultNavigations = new List<GameObject>();
    public ElementKinds enableOnly = new ElementKinds();
    public ElementKinds disableOnly = new ElementKinds();
    public GameObject lastSelected;
    /// <summary>The cursor the right stick moves, when there is one.</summary>
    public GameObject RightStickCursor;
    /// <summary>The navigator above this one, and the root of the settings it walks.</summary>
    public MonoBehaviour parent;
    public Transform settings;
    public int sliderOffset;
    public bool loopFromTop;
    public bool useGridAlgo;

    public int index
    {
        get => currentIndex;
        set => currentIndex = value;
    }

    /// <summary>Navigation starts past the rows ignored.</summary>
    public void ResetIndex(int ignoredRows) => currentIndex = ignoredRows;

    public void ResetLastSelected() => lastSelected = null;

    public void ResetNavigations()
    {
        defaultNavigations.Clear();
        currentIndex = 0;
    }
}
