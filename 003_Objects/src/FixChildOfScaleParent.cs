/*
 * When enabled, searches this transform's children for one layout child, then realigns it to the
 * pixel grid with RectTransformUtility.PixelAdjustRect and this object's Canvas.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// HACK solution for prefabs/ChildrenOfScaleParent not updating layout due to known issue with Unity Unable to Rebuild Layout
public class FixChildOfScaleParent : MonoBehaviour
{
    [SerializeField] RectTransform BrokenChild;

    void OnEnable()
    {
        if(BrokenChild != null ) 
        {
            RectTransform[] children;
            RectTransform[] layers = new RectTransform[0];
            RectTransform trans = (RectTransform)transform;
            int i = 0;
            // Each pass puts this transform's direct children ahead of the previous array. The
            // search stops once BrokenChild is in it, or on the 31st pass, when i has reached 30,
            // after a warning naming the ScaleParent target.
            do
            {
                children = layers;
                layers = new RectTransform[children.Length + trans.childCount];
                trans.GetChildren().CopyTo(layers, 0);
                children.CopyTo(layers, trans.childCount);

                if (i++ == 30)
                {
                    Debug.LogWarning("P: " + name + " " + GetComponent<ScaleParent>().ScaleTarget + " is going too deep! Stopping at 30 loops.");
                    break;
                }
            }
            while (!System.Linq.Enumerable.Contains(layers,BrokenChild));
            RectTransformUtility.PixelAdjustRect(BrokenChild, GetComponent<Canvas>());
        }
    }
}
