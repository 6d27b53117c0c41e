/*
 * Serializable scale with RectTransform-style offsetMin and offsetMax vectors that together
 * describe one shop size.
 */
using System;
using UnityEngine;

namespace GooseShop;

[Serializable]
public struct ShopSizeLayout
{
    public Vector3 scale;

    public Vector2 offsetMin;

    public Vector2 offsetMax;
}
