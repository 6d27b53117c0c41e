using UnityEngine;

public partial class TutorialItem
{
    /// <summary>Whether the player doesn't have the role yet.</summary>
    public bool locked;

    /// <summary>The alpha a locked role's pictures are shown at.</summary>
    [Range(0f, 1f)]
    public float lockImageAlphaProportion = 0.4f;

    /// <summary>Where the ability's icon sits on the role picture.</summary>
    public Vector3 roleIconPosition;
    public Sprite roleAbilityUISprite;
    public Sprite roleBackIconUISprite;

    /// <summary>The "learn more" visual: its name, kind, picture and text.</summary>
    public string visualName;
    public VisualType visualType;
    public Sprite visual;
    [TextArea]
    public string visualText;

    /// <summary>The maps the role plays on, as shown.</summary>
    public string maps;
}
