using System.Collections.Generic;
using Handlers.GameHandlers.SpecialBehaviour.SabotageHandlers;
using UnityEngine;

namespace Handlers.Network
{
    /// <summary>The sabotage buttons on screen: added from a button's data, removed, and locked together.</summary>
    public class ButtonHandler : MonoBehaviour
    {
        [SerializeField] private SabotageButtonHandler buttonPrefab;
        [SerializeField] private Transform container;

        private readonly List<SabotageButtonHandler> buttons = new List<SabotageButtonHandler>();

        public static ButtonHandler Instance => FindObjectOfType<ButtonHandler>();

        /// <summary>Whether the buttons are locked (none can be pressed).</summary>
        public bool Locked { get; private set; }

        /// <summary>A button made for the data (null without a prefab), of the sabotage type.</summary>
        public SabotageButtonHandler AddButton(SabotageButtonData data, ESabotageType type)
        {
            if (buttonPrefab == null)
                return null;
            SabotageButtonHandler button = Instantiate(buttonPrefab, container != null ? container : transform);
            button.name = data != null ? data.sabotageId : type.ToString();
            buttons.Add(button);
            return button;
        }

        public void RemoveButton(SabotageButtonHandler button)
        {
            buttons.Remove(button);
            if (button != null)
                Destroy(button.gameObject);
        }

        public void LockButtons(bool locked)
        {
            Locked = locked;
            foreach (SabotageButtonHandler button in buttons)
                if (button != null)
                    button.enabled = !locked;
        }
    }
}
