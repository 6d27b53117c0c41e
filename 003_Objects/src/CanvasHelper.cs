/*
 * Holds a Canvas reference marked read-only and two serialized lists of vertical and horizontal
 * helper RectTransforms on an object that must carry a Canvas; it has no behaviour.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Canvas))]
public class CanvasHelper : MonoBehaviour
{
    private static bool isTesting = false;

    [SerializeField]
    [ReadOnly]
    private Canvas canvas;
    [SerializeField]
    private List<RectTransform> helperVertical;
    [SerializeField]
    private List<RectTransform> helperHorizontal;
}
