/*
 * Connects one mode bubble's inputs to ModeSelectHandler. Pointer enter and gamepad or keyboard
 * selection both call HoverBubble, while pointer exit and deselection both call UnHoverBubble. A
 * click reports the mode and then moves the menu state machine to the quick-play screen.
 * ModeSelectHandler.Awake calls Init once per slot, and each further call adds another full set of
 * listeners.
 */
using Coffee.UIEffects;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ModeSelectButton : MonoBehaviour
{
    [SerializeField] 
    private UnityEngine.EventSystems.EventTrigger pointerTrigger;
    [SerializeField] 
    private UnityEngine.UI.Button button;

    public void Init(Handlers.MenuSceneHandlers.MainMenuScreenHandler _menuHandler, ModeSelectHandler _handler, EGameMode _gameMode, ESoundUI buttonSound )
    {
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerEnter;
        entry.callback.AddListener(data => { _handler.HoverBubble(_gameMode); });
        
        EventTrigger.Entry exit = new EventTrigger.Entry();
        exit.eventID = EventTriggerType.PointerExit;
        exit.callback.AddListener(data => { _handler.UnHoverBubble(_gameMode); });

        pointerTrigger.triggers.Add(entry);
        pointerTrigger.triggers.Add(exit);
        
        // Expects a SelectAndInputHelper on the same object as the button; without one, the two
        // listener lines below throw.
        SelectAndInputHelper selected = this.button.GetComponent<SelectAndInputHelper>();
        selected.OnSelected.AddListener(data => { _handler.HoverBubble(_gameMode); });
        selected.OnSelectExit.AddListener(data => { _handler.UnHoverBubble(_gameMode); });
        this.button.onClick.AddListener(() =>
        {
            _handler.ClickBubble(_gameMode);
            MenuStateMachine.Ins.ChangeState(MenuStateMachine.States.QuickPlayScreenStart);
        });
    }

    /// <summary>
    /// Clears every entry in the trigger list, including any entries not added by Init.
    /// </summary>
    private void OnDestroy()
    {
        pointerTrigger.triggers.Clear();
    }
}
