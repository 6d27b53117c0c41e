/*
 * Holds the two sprites for a tile's favourite icon.
 */
using UnityEngine;
using UnityEngine.Serialization;
using static Utils;

public class UnlockableUIData : RaldeTra
{
    public Sprite unfavouriteSprite;
    public Sprite favouriteSprite;
}
