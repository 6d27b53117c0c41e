/*
 * Switches into and out of a mirror view that steers the player by dragging. OpenPanel shows the
 * mirror overlays, locks the player, stores the camera controller's agent array in
 * savedCameraAgents and narrows the controller to its first agent. ClosePanel hides the overlays,
 * rebuilds a three-agent array from the saved array (or from the current one), clears the saved
 * copy and switches to the third agent. While the background is active and a gamepad is connected
 * but the gamepad cursor is not active, Update turns mouse or touch drags into joystick input for
 * the player. When nothing is pressed it sends zero input. WaitForAnimation fades the screen
 * around ClosePanel.
 */
using System.Collections;
using Cinemachine;
using Handlers;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;

public class MagicMirrorHandler : Singleton<MagicMirrorHandler>
{
    public GameObject background;
    public GameObject swirlsOverlay;
    public GameObject shroudingFog;
    public GameObject vignette;
    public Animator fadeScreen;
    public GameObject mirrorProximity;
    public GameObject frame;
    public Transform joystickAnchor;
    public Transform mirrorJoysticAnchor;

    /// <summary>
    /// Holds the full agent array between OpenPanel and ClosePanel. It is null outside that window.
    /// </summary>
    private CameraControlAgent[] savedCameraAgents;

    public void OpenPanel()
    {
        GamepadManager.RemoveCurrentGamepadListener();
        background.SetActive(true);
        swirlsOverlay.SetActive(true);
        shroudingFog.SetActive(true);
        vignette.SetActive(true);
        mirrorProximity.SetActive(true);
        frame.SetActive(true);

        CustomUI.SetOverlayOrder(-80);

        PlayerController.holding = 0;
        PlayerController.locked = true;

        CameraController currentCameraController = Camera.main.GetComponent<CameraController>();
        CameraControlAgent cameraAgent = currentCameraController.cameraAgents[0];
        cameraAgent.useCollider = false;
        currentCameraController.currentCameraAgent.useCollider = false;

        // Saving only when the field is null means a repeated OpenPanel keeps the first array
        // rather than the one-element array assigned on the next line.
        if (savedCameraAgents == null) savedCameraAgents = currentCameraController.cameraAgents;
        currentCameraController.cameraAgents = new CameraControlAgent[]{cameraAgent};

        ICommand command = new ChangeCamera(cameraAgent, currentCameraController.transform);
        command.Execute();

        SceneHandler.firstTime = true;
    }

    public void ClosePanel()
    {
        GamepadManager.SetCurrentGamepadListener(InventoryUI.Instance);
        background.SetActive(false);
        swirlsOverlay.SetActive(false);
        shroudingFog.SetActive(false);
        vignette.SetActive(false);
        mirrorProximity.SetActive(false);
        frame.SetActive(false);

        CustomUI.SetOverlayOrder(0);
        PlayerController.locked = false;

        CameraController currentCameraController = Camera.main.GetComponent<CameraController>();
        // Whichever array is used here needs at least three entries, because indices 0, 1 and 2
        // are read.
        CameraControlAgent[] agents = savedCameraAgents ?? currentCameraController.cameraAgents;
        savedCameraAgents = null;
        CameraControlAgent comandoAgent = agents[2];
        comandoAgent.useCollider = false;
        currentCameraController.currentCameraAgent.useCollider = false;
        currentCameraController.cameraAgents = new CameraControlAgent[]
        {
            agents[0],
            agents[1],
            comandoAgent
        };

        ICommand command = new ChangeCamera(comandoAgent, currentCameraController.transform);
        command.Execute();
    }

    public bool IsPanelOpened()
    {
        // The background's active state serves as the open flag, since OpenPanel and ClosePanel
        // toggle it.
        return background.activeSelf;
    }

    private IEnumerator WaitForAnimation()
    {
        fadeScreen.SetBool("End", true);
        // The short wait lets the fade begin before the overlays and camera switch. The longer
        // wait holds the fade before "End" is cleared.
        yield return new WaitForSeconds(0.2f);
        ClosePanel();
        yield return new WaitForSeconds(1f);
        fadeScreen.SetBool("End", false);
    }

    private void Update()
    {
        if (background.activeSelf && (GamepadManager.HasGamepadConnected() && !GamepadCursor.Instance.isActive) &&
           (Input.GetMouseButton(0) || GetComponent<FingerInput>().activationTouch))
        {

            Vector2 jointPos = joystickAnchor.position;
            float canvasScale = CustomUI.panelCanvasScaler.transform.localScale.x;
            float aspectRatio = (float)Screen.width / Screen.height;
            // The offset points from the pointer toward the on-screen joystick anchor, in screen
            // pixels.
            Vector2 offset = jointPos - new Vector2(Input.mousePosition.x, Input.mousePosition.y);

            offset.x = offset.x / canvasScale;
            // Both axes are divided by the canvas scale and multiplied by about 0.979 times the
            // aspect ratio. On a 1920x1080 screen at canvas scale 1, a 100-pixel offset becomes
            // roughly 174.
            offset.x = offset.x * ((1080 / 1392f) + (1.3f / 6.4f)) * aspectRatio;

            offset.y = offset.y / canvasScale;
            offset.y = offset.y * ((1080 / 1392f) + (1.3f / 6.4f)) * aspectRatio;

            Vector2 anchor = mirrorJoysticAnchor.localPosition;
            // The normalized direction is the mirror anchor's local position minus the scaled
            // offset. The raw scaled offset goes into horizontal and vertical.
            Vector2 addToArrow = anchor - offset;

            JoysticClass tempJoystic = new JoysticClass()
            {
                horizontal = offset.x,
                vertical = offset.y,
                normalized = addToArrow.normalized
            };

            PlayerController playerController = GameObject.FindWithTag("Player").GetComponent<PlayerController>();
            playerController.k_Input.SetInput(tempJoystic);
        }
        else if(background.activeSelf && GamepadManager.HasGamepadConnected() && !GamepadCursor.Instance.isActive) {
            PlayerController playerController = GameObject.FindWithTag("Player").GetComponent<PlayerController>();
            JoysticClass tempJoystic = new JoysticClass()
            {
                horizontal = 0,
                vertical = 0,
                normalized = new Vector2(0, 0)
            };
            playerController.k_Input.SetInput(tempJoystic);
        }
    }
}
