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

    void Awake()
    {
    }

    void Enable()
    {
    }

    void Disable()
    {
    }

    void OnGUI()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Returns false for every key combination passed in.
    /// </summary>
    bool ComboPressed(KeyCode key1, KeyCode key2, KeyCode key3)
    {
        return false;
    }

    /// <summary>
    /// Waits one frame, then finishes.
    /// </summary>
    IEnumerator FreezeKeys()
    {
        yield return null;
    }

    void ToggleNames(bool active)
    {
    }

    void ToggleCanvases(bool active)
    {
    }


    void TogglePlayer(bool active)
    {
    }

    void ToggleAll()
    {
    }
}
