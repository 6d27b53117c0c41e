using System.Collections;
using System.Resources;
using UnityEngine;

public class SocialActions : MonoBehaviour
{
    public bool EnabledSocialActions;
    public float EnabledTickCount;
    public bool keysPressed;
    bool nameToggled;
    bool playerToggled;
    bool canvasToggled;

    bool keysPaused;
    float toggleCooldown;

    KeyCode combo1;
    KeyCode combo2;
    KeyCode combo3;
    KeyCode combo4;

    /// <summary>
    /// The hotkeys: Ctrl+Shift with F1 (the players' names), F2 (the canvases), F3 (the local player) or F4 (all
    /// three). The scene's EnabledSocialActions decides whether they work.
    /// </summary>
    void Awake()
    {
        combo1 = KeyCode.F1;
        combo2 = KeyCode.F2;
        combo3 = KeyCode.F3;
        combo4 = KeyCode.F4;
        toggleCooldown = 0.5f;
        if (EnabledSocialActions)
            Enable();
        else
            Disable();
    }

    void Enable()
    {
        EnabledSocialActions = true;
        EnabledTickCount = Time.unscaledTime;
        keysPaused = false;
    }

    /// <summary>The hotkeys stop, and what they hid shows again.</summary>
    void Disable()
    {
        EnabledSocialActions = false;
        if (nameToggled) ToggleNames(true);
        if (canvasToggled) ToggleCanvases(true);
        if (playerToggled) TogglePlayer(true);
    }

    void OnGUI()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (!EnabledSocialActions || keysPaused)
            return;

        keysPressed = true;
        if (ComboPressed(KeyCode.LeftControl, KeyCode.LeftShift, combo1))
            ToggleNames(nameToggled);
        else if (ComboPressed(KeyCode.LeftControl, KeyCode.LeftShift, combo2))
            ToggleCanvases(canvasToggled);
        else if (ComboPressed(KeyCode.LeftControl, KeyCode.LeftShift, combo3))
            TogglePlayer(playerToggled);
        else if (ComboPressed(KeyCode.LeftControl, KeyCode.LeftShift, combo4))
            ToggleAll();
        else
            keysPressed = false;

        // A toggle counts once: the keys rest for the cooldown.
        if (keysPressed)
            StartCoroutine(FreezeKeys());
    }

    /// <summary>
    /// Whether the first two keys are held and the third goes down this frame.
    /// </summary>
    bool ComboPressed(KeyCode key1, KeyCode key2, KeyCode key3)
    {
        return Input.GetKey(key1) && Input.GetKey(key2) && Input.GetKeyDown(key3);
    }

    /// <summary>
    /// Pauses the hotkeys for the toggle's cooldown.
    /// </summary>
    IEnumerator FreezeKeys()
    {
        keysPaused = true;
        yield return new WaitForSecondsRealtime(toggleCooldown);
        keysPaused = false;
    }

    /// <summary>Shows (active) or hides the players' names.</summary>
    void ToggleNames(bool active)
    {
        foreach (var names in FindObjectsOfType<Handlers.GameHandlers.PlayerNameTextRefs>())
            if (names.NameText != null)
                names.NameText.enabled = active;
        nameToggled = !active;
    }

    /// <summary>Shows (active) or hides every canvas.</summary>
    void ToggleCanvases(bool active)
    {
        foreach (var canvas in FindObjectsOfType<Canvas>(true))
            canvas.enabled = active;
        canvasToggled = !active;
    }


    /// <summary>Shows (active) or hides the local player's sprites.</summary>
    void TogglePlayer(bool active)
    {
        var player = Handlers.GameHandlers.PlayerHandlers.PlayerController.LocalPlayerController;
        if (player != null)
            foreach (var sprite in player.GetComponentsInChildren<SpriteRenderer>(true))
                sprite.enabled = active;
        playerToggled = !active;
    }

    /// <summary>Hides the three together, or shows them all once they are all hidden.</summary>
    void ToggleAll()
    {
        bool show = nameToggled && canvasToggled && playerToggled;
        ToggleNames(show);
        ToggleCanvases(show);
        TogglePlayer(show);
    }
}
