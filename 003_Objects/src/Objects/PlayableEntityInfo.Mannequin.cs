using System;
using System.Collections.Generic;
using UnityEngine;

namespace Objects;

/// <summary>
/// The player's look as a mannequin shows it (its body, eyes, hat and top), the name shown with it,
/// and the count of tasks the player has done.
/// </summary>
public partial class PlayableEntityInfo
{
    /// <summary>The body's sprite.</summary>
    public Sprite bodySprite;

    /// <summary>How many tasks the player has done.</summary>
    public int TasksCompleted;

    /// <summary>The name shown for the player.</summary>
    public string Nickname => playerName;

    /// <summary>One part per mannequin mesh: body, eyes, hat and top.</summary>
    public List<MannequinPart> MannequinPartPerView => new List<MannequinPart>
    {
        new MannequinPart(MannequinMesh.Body, bodySprite),
        new MannequinPart(MannequinMesh.Eyes, eyesSprite),
        new MannequinPart(MannequinMesh.Hat, hatSprite),
        new MannequinPart(MannequinMesh.Top, clothesSprite)
    };
}

/// <summary>The parts a mannequin is drawn from.</summary>
public enum MannequinMesh
{
    Body,
    Eyes,
    Hat,
    Top
}

/// <summary>One part of a mannequin: which mesh and its sprite.</summary>
[Serializable]
public class MannequinPart
{
    public MannequinMesh meshType;
    public Sprite meshSprite;

    public MannequinPart(MannequinMesh meshType, Sprite meshSprite)
    {
        this.meshType = meshType;
        this.meshSprite = meshSprite;
    }
}
