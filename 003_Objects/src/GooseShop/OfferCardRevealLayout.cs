/*
 * Serializable layout data for revealing offer cards: where the selected card and header go, the
 * parent RectTransform, and the OfferCardHandler list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GooseShop;

[Serializable]
public struct OfferCardRevealLayout
{
    public Vector2 selectedCardPos;

    public Vector2 headerPos;

    public RectTransform parent;

    public List<OfferCardHandler> handlers;
}
