using System;
using UnityEngine;

/// <summary>An item of the player's archive: its id and its picture.</summary>
[Serializable]
public class ArchiveItemAsset
{
    public string id;
    public Sprite archiveSprite;
}
