/*
 * Lists the axis choices: both axes, horizontal only, or vertical only.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public enum AxisOptions
{
    Both,
    Horizontal,
    Vertical
}
