/*
 * Shows a button-prompt glyph that drifts and fades near a point on screen. SetPopupLocation
 * stores a start point and a target offset by endPos. CreatePopup converts these to world space,
 * adjusts them for the local player's active device, sets the glyph sprite to the action-button
 * glyph, enables the first child Image and activates the object. Update advances a 0–1 blend value
 * each frame, lifts the displayed position slightly and blends opacity between startOpacity and
 * targetOpacity. CreatePopup reads the points SetPopupLocation stored, so that call comes first.
 */
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public partial class PopupGlyphHandler : MonoBehaviour
{
    public bool isOnMouse;
    public bool overrideControllerLocation;
    public Image glyph;
    /// <summary>
    /// Offset from start to target; the keyboard-and-mouse path with isOnMouse uses only its y, and
    /// midair or ship devices overwrite it.
    /// </summary>
    public Vector3 endPos;

    private Image[] glyphs;
    private float startOpacity;
    private float targetOpacity;
    private float opacity;
    private Vector3 startPosition;
    private Vector3 targetPosition;
    private Vector3 position;
    /// <summary>
    /// Rises by 4 per second of frame time, reaching 1 after 0.25 s, then holds there.
    /// </summary>
    private float lerpValue;

    public void SetPopupLocation(Vector3 pos)
    {
        startPosition = pos;
        position = startPosition;
        targetPosition = pos + endPos;

        if (startPosition != null && targetPosition != null)
        {
            // Runs one Update now so the transform moves to the new point this frame.
            Update();
        }
    }

    public void CreatePopup()
    {
        if (glyphs == null || glyphs.Length == 0)
        {
            Debug.LogWarning("Glyphs not assigned or empty.");
            return;
        }

        foreach (var glyph in glyphs)
        {
            glyph.gameObject.SetActive(false);
        }

        Vector2 point;
        // The stored points are taken as screen coordinates and converted to world space; the
        // target is raised 0.2 world units.
        startPosition = Camera.main.ScreenToWorldPoint(startPosition);
        targetPosition = Camera.main.ScreenToWorldPoint(targetPosition) + new Vector3(0, 0.2f, 0);

        if (PlayerController.LocalPlayerController == null || PlayerController.LocalPlayerController.controls == null)
        {
            Debug.LogWarning("PlayerController.LocalPlayerController or controls not found.");
            return;
        }

        switch (PlayerController.LocalPlayerController.controls.devices)
        {
            case PlayerControls.Devices.keyboardMouse:
                if (isOnMouse)
                {
                    // Start and target follow the mouse pointer instead of the stored points.
                    point = Mouse.current.position.ReadValue();
                    startPosition = Camera.main.ScreenToWorldPoint(point);
                    targetPosition = Camera.main.ScreenToWorldPoint(point) + new Vector3(0, endPos.y, 0);
                }

                glyphs = GetComponentsInChildren<Image>(true);
                startPosition = new Vector3(startPosition.x, startPosition.y, -10);
                // position, which Update draws, takes the target rather than the start, at z -10.
                position = new Vector3(targetPosition.x, targetPosition.y, -10);
                glyph.sprite = PlayerController.LocalPlayerController.controls.RequestDeviceSpecificGlyph(
                    PlayerControls.GamepadInput.ActionButton,
                    InputMenuController.VisualControlStyle.XBOX
                );
                glyphs[0].gameObject.SetActive(true);
                break;

            case PlayerControls.Devices.gamePad:
                if (overrideControllerLocation)
                {
                    // Places the target endPos pixels away from the screen point 10 units in front
                    // of the camera.
                    targetPosition = Camera.main.ScreenToWorldPoint(Camera.main.WorldToScreenPoint(Camera.main.transform.position + new Vector3(0, 0, 10)) + endPos);
                }
                glyphs = GetComponentsInChildren<Image>(true);
                startPosition = new Vector3(startPosition.x, startPosition.y, -10);
                position = new Vector3(targetPosition.x, targetPosition.y, -10);
                glyph.sprite = PlayerController.LocalPlayerController.controls.RequestDeviceSpecificGlyph(
                    PlayerControls.GamepadInput.ActionButton,
                    InputMenuController.VisualControlStyle.XBOX
                );
                glyphs[0].gameObject.SetActive(true);
                break;

            case PlayerControls.Devices.midair:
            case PlayerControls.Devices.ship:
                endPos = new Vector3(0, GameHandler.Instance.midairPromptYOffset, 0);
                targetPosition = Camera.main.ScreenToWorldPoint(Camera.main.WorldToScreenPoint(Camera.main.transform.position + new Vector3(0, 0, 10)) + endPos);
                glyphs = GetComponentsInChildren<Image>(true);
                position = new Vector3(targetPosition.x, targetPosition.y, -10);
                glyph.sprite = PlayerController.LocalPlayerController.controls.RequestDeviceSpecificGlyph(
                    PlayerControls.GamepadInput.ActionButton,
                    InputMenuController.VisualControlStyle.XBOX
                );
                glyphs[0].gameObject.SetActive(true);
                break;
        }

        gameObject.SetActive(true);
    }

    void Awake()
    {
        glyphs = GetComponentsInChildren<Image>(true);
    }

    void Update()
    {
        lerpValue = Mathf.Min(lerpValue + Time.deltaTime * 4, 1);

        Vector3 screenPosition = Camera.main.WorldToScreenPoint(position);
        screenPosition.y += Time.deltaTime * 10 * lerpValue;
        transform.position = Camera.main.ScreenToWorldPoint(screenPosition);
        opacity = Mathf.Lerp(startOpacity, targetOpacity, lerpValue);

        SetGlyphOpacity(opacity);
    }

    /// <summary>
    /// Changes the alpha of one image: the second found image when the first is the glyph itself
    /// and another exists, otherwise the first. Skipped while the first image's object or the glyph
    /// is inactive.
    /// </summary>
    private void SetGlyphOpacity(float opacity)
    {
        if (glyphs == null || glyphs.Length == 0)
        {
            Debug.LogWarning("Glyphs not assigned or empty.");
            return;
        }

        if (!glyphs[0].gameObject.activeInHierarchy || !glyph.isActiveAndEnabled)
        {
            return;
        }

        Image glyphToChange = glyphs[0].transform.Equals(glyph.transform) && glyphs.Length > 1 ? glyphs[1] : glyphs[0];

        if (glyphToChange == null)
        {
            Debug.LogWarning("Image component not found.");
            return;
        }

        Color tempColor = glyphToChange.color;
        tempColor.a = opacity;
        glyphToChange.color = tempColor;
    }
}
