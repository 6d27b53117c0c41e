using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>The menus' gamepad selection: what is highlighted and how a UI object gets selected.</summary>
public partial class InputManager
{
    /// <summary>Selects UI objects for the gamepad.</summary>
    public class GamepadSelectionHandler
    {
        private readonly InputManager owner;

        public GamepadSelectionHandler(InputManager owner) => this.owner = owner;

        /// <summary>Selects the object at the end of the frame (null: the highlighted one); the object becomes highlighted.</summary>
        public IEnumerator SelectUI(GameObject target)
        {
            yield return new WaitForEndOfFrame();
            target ??= owner.CurrentlyHighlighted;
            owner.CurrentlyHighlighted = target;
            if (EventSystem.current != null)
                EventSystem.current.SetSelectedGameObject(target);
        }
    }

    private GamepadSelectionHandler gamepadSelection;

    public GamepadSelectionHandler GamepadSelection => gamepadSelection ??= new GamepadSelectionHandler(this);

    /// <summary>The UI object the gamepad highlights, or null.</summary>
    public GameObject CurrentlyHighlighted { get; set; }

    /// <summary>
    /// True while a text field has the keyboard (the selected object is a focused field): the game's keys are off
    /// then, so what is typed goes to the field.
    /// </summary>
    public static bool IsInputFieldFocused()
    {
        GameObject selected = EventSystem.current != null ? EventSystem.current.currentSelectedGameObject : null;
        if (selected == null)
            return false;
        var tmp = selected.GetComponent<TMPro.TMP_InputField>();
        var field = selected.GetComponent<InputField>();
        return (tmp != null && tmp.isFocused) || (field != null && field.isFocused);
    }

    /// <summary>Forgets the gamepad's highlight and the event system's selection.</summary>
    public void ClearRelavantInput()
    {
        CurrentlyHighlighted = null;
        if (EventSystem.current != null)
            EventSystem.current.SetSelectedGameObject(null);
    }
}
