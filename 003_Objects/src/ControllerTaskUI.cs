/*
 * Drives a task prompt on a UI canvas. Each frame it picks the box label from the current
 * gamepad's type and toggles between the sprite and a text label. The branch order matches
 * ControllerTask3dUI: Xbox, PlayStation with its label, Switch with a non-empty label, then a
 * sprite fallback, then otherLabel. ApplyNewLabel fills the text label, and SetId and GetId keep a
 * caller-chosen id.
 */
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.DualShock;
using UnityEngine.InputSystem.Switch;
using UnityEngine.InputSystem.XInput;
using UnityEngine.UI;
public class ControllerTaskUI : MonoBehaviour
{
    [SerializeField] private bool staticSprite = false;
    [SerializeField] private bool useLabelForPS = false;

    [SerializeField] private ControllerUITranslation translation;
    [SerializeField] private TMP_Text labelText = null!;
    [SerializeField] private TMP_Text boxLabel = null!;

    [SerializeField] private Image sprite = null!;

    [SerializeField] private string xboxLabel = null!;

    [SerializeField] private string psLabel = null!;

    [SerializeField] private string switchLabel = null!;

    [SerializeField] private string otherLabel = null!;

    private string id;
    private CanvasGroup canvasGroup;

    void Awake()
    {
        // Starts with the text label shown; Update then decides the state each frame.
        boxLabel.alignment = TextAlignmentOptions.Center;
        labelText.gameObject.SetActive(true);
        canvasGroup = GetComponent<CanvasGroup>();
    }

    void Update()
    {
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
        if (!active)
        {
            sprite.SetNativeSize();
        }
        sprite.gameObject.SetActive(active);
        // With staticSprite set, boxLabel follows the sprite: hidden when the sprite is hidden,
        // shown when it is shown. Without it, boxLabel is left as is.
        if (staticSprite)
        {
            boxLabel.gameObject.SetActive(false);
            if (active)
                boxLabel.gameObject.SetActive(true);
        }

        labelText.gameObject.SetActive(!active);
    }

    public void ApplyNewLabel(ControllerUITranslation translation)
    {
        // The parameter shadows the serialized translation field. A null translationId, or a
        // lookup that returns the missing-text marker string, falls back to fallbackText.
        var newText = "";
        if (translation.translationId != null)
        {
            newText = MainUI.Instance.GetTranslation(translation.translationId);
            if (newText == "NO TEXT. ALERT DEVELOPER.")
            {
                newText = translation.fallbackText;
            }
        }
        else
        {
            newText = translation.fallbackText;
        }
        labelText.text = newText;
    }

    public void SetId(string newId)
    {
        id = newId;
    }

    public string GetId()
    {
        return id;
    }
}
