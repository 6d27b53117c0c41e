using UnityEngine;

public partial class MainUIButtonHandler
{
    /// <summary>The button's animator (its pop and normal states).</summary>
    public Animator animator;

    public void SetInteractable(bool value) => interactable = value;

    /// <summary>Sets the button up: selected or not, whether it can be pressed, and its label (kept when null).</summary>
    public void Initialize(bool selected, bool canInteract, string label)
    {
        if (label != null) SetText(label);
        interactable = canInteract;
        TiltButton(selected);
    }
}
