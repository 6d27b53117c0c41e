using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The button as the gamepad's selector drives it: whether a mouse submit keeps quiet, the menu's
/// edge information, the button's select reaction and selecting it after a delay.
/// </summary>
public partial class MainUIButtonHandler
{
    /// <summary>Set to keep the next mouse submit from playing the menu's sound.</summary>
    public bool DisableSubmitSoundEffect;

    /// <summary>The menu scene's edge information (its sound switch).</summary>
    public MainMenuSceneManager edgeInformation;

    /// <summary>The graphic the button tints (its button's target, else its own).</summary>
    public UnityEngine.UI.Graphic targetGraphics => Button != null && Button.targetGraphic != null ? Button.targetGraphic : GetComponent<UnityEngine.UI.Graphic>();

    /// <summary>The button was selected: it tilts up as highlighted.</summary>
    public void OnSelect(BaseEventData eventData) => TiltButton(true);

    /// <summary>After the delay the button becomes the selected object.</summary>
    public IEnumerator SelectNextCoroutine(float delay)
    {
        if (delay > 0f) yield return new WaitForSeconds(delay);
        else yield return null;
        if (EventSystem.current != null && Button != null)
            EventSystem.current.SetSelectedGameObject(Button.gameObject);
    }
}
