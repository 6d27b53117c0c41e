using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The food's place and look: its position index, its kind, and its disabled and destroyed states.
/// </summary>
public partial class MayanFood
{
    public string foodType;
    public SpriteRenderer objectRenderer;
    public Sprite disableSprite;
    /// <summary>Set once the food can no longer be picked up.</summary>
    public bool nonInteractable;
    /// <summary>Set once the food is eaten.</summary>
    public bool destroyed;

    /// <summary>Raised when the food is clicked, and when it is used up.</summary>
    public UnityEvent onClick = new UnityEvent();
    public UnityEvent onEnd = new UnityEvent();

    public int GetPositionIndex() => positionIndex;

    public void SetPositionIndex(int index) => positionIndex = index;

    /// <summary>Marks the food eaten: it disappears.</summary>
    public void SetDestroyed(bool value)
    {
        destroyed = value;
        gameObject.SetActive(!value);
    }
}
