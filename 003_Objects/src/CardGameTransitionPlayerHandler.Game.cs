using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A seat's figure as the table and the win screen use it: the seat it shows, where it stands, whether it
/// idles, and the models it is dressed in.
/// </summary>
public partial class CardGameTransitionPlayerHandler
{
    /// <summary>The figure's rig: the point it turns about.</summary>
    [Serializable]
    public class Bones
    {
        public Vector3 rotationOrigin;
    }

    public CardGamePlayer cardGamePlayer;

    public Transform cachedTransform;

    public bool idle = true;

    public Bones bones = new Bones();

    /// <summary>The models the figure wears, by index, and the id of the player it shows.</summary>
    public List<int> modelIndices = new List<int>();

    public string shownPlayerId;

    /// <summary>The card the shown seat picked; -1 when it picked none.</summary>
    public int selectedIndex => cardGamePlayer != null ? cardGamePlayer.selectedIndex : -1;

    /// <summary>Dresses the figure in the models, for the player with the id, facing left when flipped, idling or not.</summary>
    public void UpdateModels(bool flip, string playerId, List<int> models, Color[] colors, bool isIdle)
    {
        shownPlayerId = playerId;
        modelIndices = new List<int>(models);
        idle = isIdle;
        Vector3 scale = transform.localScale;
        scale.x = Mathf.Abs(scale.x) * (flip ? -1f : 1f);
        transform.localScale = scale;
        if (colors != null && colors.Length > 0 && clothesRenderer != null)
            clothesRenderer.color = colors[0];
    }
}
