/*
 * Picks a button label from the type of the current gamepad and shows either a sprite or a label,
 * rechecked every frame.
 */
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.DualShock;
using UnityEngine.InputSystem.Switch;
using UnityEngine.InputSystem.XInput;
public class ControllerTask3dUI : MonoBehaviour
{
    [SerializeField] private bool staticSprite = false;
    [SerializeField] private bool useLabelForPS = false;

    [SerializeField] private TMP_Text boxLabel = null;

    [SerializeField] private SpriteRenderer sprite = null;

    [SerializeField] private string xboxLabel = null;

    [SerializeField] private string psLabel = null;

    [SerializeField] private string switchLabel = null;

    [SerializeField] private string otherLabel = null;

    [SerializeField] private GameObject buttonParent = null;

    [SerializeField] private GameObject labelParent = null;

    void Update()
    {
        // Gamepad.current is null when there is no gamepad, so all three flags are false and
        // otherLabel is shown with the sprite hidden.
        bool xboxActive = Gamepad.current is XInputController;

        bool psActive = Gamepad.current is DualShock4GamepadHID;

        bool switchActive = Gamepad.current is SwitchProControllerHID;

        if (xboxActive)
        {
            boxLabel.SetText(xboxLabel);
        }
        else if (psActive && useLabelForPS)
        {
            boxLabel.SetText(psLabel);
        }
        else if (switchActive && !string.IsNullOrEmpty(switchLabel))
        {
            boxLabel.SetText(switchLabel);
        }
        else if ((switchActive && string.IsNullOrEmpty(switchLabel)) || (psActive && !useLabelForPS))
        {
            boxLabel.SetText(xboxLabel);
            UpdateSprite(true);
            return;
        }
        else
        {
            boxLabel.SetText(otherLabel);
        }
        UpdateSprite(false);
    }

    private void UpdateSprite(bool active)
    {
        // The sprite and buttonParent are shown together, and labelParent does the opposite.
        sprite.gameObject.SetActive(active);
        buttonParent.SetActive(active);
        labelParent.SetActive(!active);
    }
}
