/*
 * Polls the keyboard every frame for debug toggles. Shift+K flips the Interactions object when it
 * is listed in lightsToBeToggled, and F5 flips the shadows manager. F6 flips every LightBlocker,
 * including inactive ones, and H shows or hides the NPC UI panel.
 */
using Common.Shadows;
using Core;
using UnityEngine;
using UnityEngine.InputSystem;
using Utilities;

public class ToggleLightsAndShadows : MonoBehaviour
{
    #region PUBLIC_VARIABLES
    [SerializeField] private GameObject[] lightsToBeToggled;
    #endregion

    private void Update()
    {
        // Keyboard.current is null when no keyboard is present, so each block checks it before
        // reading keys.
        if (Keyboard.current != null)
        {
            if (Keyboard.current.shiftKey.isPressed && Keyboard.current.kKey.wasPressedThisFrame)
            {
                var interactionsGameObject = ObservableGameObject.FindGameObject("Interactions", withTag: "", activeOnly: false);
                Toggle(interactionsGameObject);
            }
        }

        if (Keyboard.current != null)
        {
            if (Keyboard.current.f5Key.wasPressedThisFrame)
            {
                var current = Wm3dShadowsManager.Instance.enabled;

                Wm3dShadowsManager.Instance.enabled = !current;
            }
        }

        if (Keyboard.current != null)
        {
            if (Keyboard.current.f6Key.wasPressedThisFrame)
            {
                // FindObjectsInactive.Include also reaches LightBlockers on disabled objects.
                var lightBlockers = FindObjectsByType<LightBlocker>(FindObjectsInactive.Include, FindObjectsSortMode.None);

                foreach (var lightBlocker in lightBlockers)
                {
                    lightBlocker.enabled = !lightBlocker.enabled;
                }
            }
        }

        if (Keyboard.current != null)
        {
            if (Keyboard.current.hKey.wasPressedThisFrame)
            {
                var uiInputPanel = ObservableGameObject.FindGameObject("NPC_UI_Panel", withTag: "", activeOnly: false);
                uiInputPanel.SetActive(!uiInputPanel.activeSelf);
            }
        }
    }

    /// <summary>
    /// Matches by name only, and each matching entry flips the object once, so two entries with the
    /// same name cancel each other out.
    /// </summary>
    private void Toggle(GameObject flashlightThatWasPressed)
    {
        if(lightsToBeToggled == null)
            return;

        foreach (GameObject lightInScene in lightsToBeToggled)
        {
            if (lightInScene.name == flashlightThatWasPressed.name)
            {
	            if (!flashlightThatWasPressed.activeInHierarchy)
                    flashlightThatWasPressed.SetActive(true);
                else
                    flashlightThatWasPressed.SetActive(false);
            }
        }
    }
}
