using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The element's place in the panel's navigation: the navigator above it, the settings it leads
/// to, the scroll it moves, the element navigation starts at, where left and right go, and whether
/// navigation skips it.
/// </summary>
public partial class GamepadNavigationHelper
{
    public MonoBehaviour parent;
    public List<GameObject> settings = new List<GameObject>();
    public ScrollRect scrollRect;
    public GamepadNavigationHelper firstIterate;
    /// <summary>Where left and right go, each with its weight.</summary>
    public List<KeyValuePair<float, GameObject>> lr = new List<KeyValuePair<float, GameObject>>();
    public bool ignored;
}
