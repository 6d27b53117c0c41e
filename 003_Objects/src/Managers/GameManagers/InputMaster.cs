using UnityEngine;

namespace Managers.GameManagers
{
    /// <summary>
    /// The game's input as actions: the events of the action, scan and cooldown-button presses, the
    /// action the local player holds, and the component that moves the player.
    /// </summary>
    public class InputMaster : Singleton<InputMaster>
    {
        public InputEvent cbPressAction = new InputEvent();
        public InputEvent scanPressAction = new InputEvent();
        public InputEvent<EInputActions> actionEvent = new InputEvent<EInputActions>();

        public EInputActions localAction = EInputActions.NONE;

        public Behaviour MovementController;

        /// <summary>The player pressed the action: it becomes the local action, and the action's listeners run.</summary>
        public void PressAction(EInputActions action)
        {
            localAction = action;
            actionEvent.Invoke(action);
        }
    }
}
