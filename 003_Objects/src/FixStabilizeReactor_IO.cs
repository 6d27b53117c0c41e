/*
 * Drives one side of a two-button reactor stabilisation task. In multiplayer, pressing sets the
 * static pushed flag of the north or south class according to isNorth and raises a one-byte
 * network event. FixedUpdate completes the task once both flags are set. In single mode a single
 * local buttonHeld is enough, and the panel treats itself as its partner. While waiting, the host
 * and clients cycle the task text through keys with a dot count appended, resetting it to the bare
 * key every 1.9 seconds.
 */
using System;
using Prefabs.UI.Task_Panels.Common;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class FixStabilizeReactor_IO : TaskPanel
{
    [SerializeField] private TextMeshProUGUI taskText;

    [SerializeField] private Image taskButtonImage;

    [SerializeField] private Sprite normalSprite;

    [SerializeField] private Sprite heldSprite;

    /// <summary>
    /// Chooses which static flag this panel sets and which byte it sends: 0 for north, 1 for south.
    /// </summary>
    [SerializeField] private bool isNorth;

    /// <summary>
    /// Tracks the press made on this client, and decides the sprite and whether OnDisable must
    /// release the button.
    /// </summary>
    private bool buttonHeldLocally;

    /// <summary>
    /// Read by the partner panel in FixedUpdate to pick which text to show.
    /// </summary>
    [NonSerialized] public bool Stabilized;

    private bool done;

    private float dotsDelay;

    private float stabilizingDelay;

    private float stabilizedDelay;
    
    private TaskPanel otherTaskPanel;

    private bool buttonHeld;

    private void Start()
    {
        if (IN_GAME_MAIN_CAMERA.singleMode)
        {
            taskButtonImage.sprite = buttonHeldLocally ? heldSprite : normalSprite;
            return;
        }
        // In multiplayer the partner is always looked up as the south panel, and the result is
        // written to otherTaskPanel through the out parameter.
        Handlers.GameHandlers.TaskHandlers.TaskPanelHandler.GetTaskPanel(Prefabs.UI.Panels.Faces.PanelType.FixStabilizeReactorSouth, out otherTaskPanel);
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        PlayerWarningNotif(enabled: false);
    }

    private void FixedUpdate()
    {
        // Both sides' buttons held at once (off line, the one button) stabilize the reactor: the task is done.
        if (!done && (IN_GAME_MAIN_CAMERA.singleMode ? buttonHeld : FixStabilizeReactorNorth_IO.ThisButtonIsPushed && FixStabilizeReactorSouth_IO.ThisButtonIsPushed))
        {
            // Setting done first makes this block run once; later frames skip CompleteTask.
            Stabilized = done = true;
            CompleteTask();
        }
        if (IN_GAME_MAIN_CAMERA.singleMode)
        {
            otherTaskPanel = this;
        }
        else
        {
            if (InstanceFinder.IsHost)
            {
                // The host stops updating text once this side is finished, or when no partner
                // panel was found.
                if (Stabilized || done || otherTaskPanel == null)
                {
                    return;
                }

                TaskPanel stabilizingPartnerPanel = otherTaskPanel;
                FixStabilizeReactor_IO stabilizeReactorSouth = ((stabilizingPartnerPanel != null) ? stabilizingPartnerPanel.GetComponent<FixStabilizeReactor_IO>() : null);
                // Neither side is finished yet, so the host shows the "Stabilizing Reactor" text
                // with the current dot count.
                if (!stabilizeReactorSouth.Stabilized && !stabilizeReactorSouth.done && !Stabilized)
                {
                    int dotCount = GetDotCount();
                    if (taskText.text != LanguageManager.instance.GetTaskText("Stabilizing Reactor " + dotCount))
                    {
                        taskText.text = LanguageManager.instance.GetTaskText("Stabilizing Reactor " + dotCount);
                    }

                    // Accumulates frame time; once it reaches 1.9 seconds the text falls back to
                    // the bare key and the timer restarts.
                    stabilizingDelay += Time.deltaTime;
                    if (stabilizingDelay >= 1.9f)
                    {
                        taskText.text = LanguageManager.instance.GetTaskText("StabilizingReactor");
                        stabilizingDelay = 0f;
                    }

                    return;
                }

                TaskPanel stabilizedPartnerPanel = otherTaskPanel;
                FixStabilizeReactor_IO stabilizeReactorSouth2 = ((stabilizedPartnerPanel != null) ? stabilizedPartnerPanel.GetComponent<FixStabilizeReactor_IO>() : null);
                // The partner has finished but this side has not, so the host shows the
                // "Stabilized" variant with its own 1.9-second reset.
                if (stabilizeReactorSouth2.Stabilized && !done && !Stabilized && stabilizeReactorSouth2.done)
                {
                    int dotCount2 = GetDotCount();
                    if (taskText.text != LanguageManager.instance.GetTaskText("Stabilized Reactor " + dotCount2))
                    {
                        taskText.text = LanguageManager.instance.GetTaskText("Stabilized Reactor " + dotCount2);
                    }

                    stabilizedDelay += Time.deltaTime;
                    if (stabilizedDelay >= 1.9f)
                    {
                        taskText.text = LanguageManager.instance.GetTaskText("StabilizedReactor");
                        stabilizedDelay = 0f;
                    }

                    return;
                }
            }

            TaskPanel waitingPartnerPanel = otherTaskPanel;
            FixStabilizeReactor_IO stabilizeReactorSouth3 = ((waitingPartnerPanel != null) ? waitingPartnerPanel.GetComponent<FixStabilizeReactor_IO>() : null);
            // This side is done and waits for the partner; the text reset uses its own dotsDelay
            // timer.
            if (done && !stabilizeReactorSouth3.done)
            {
                int dotCount3 = GetDotCount();
                if (taskText.text != LanguageManager.instance.GetTaskText("StabilizingReactor " + dotCount3))
                {
                    taskText.text = LanguageManager.instance.GetTaskText("StabilizingReactor " + dotCount3);
                }

                dotsDelay += Time.deltaTime;
                if (dotsDelay >= 1.9f)
                {
                    taskText.text = LanguageManager.instance.GetTaskText("StabilizingReactor");
                    dotsDelay = 0f;
                }
                return;
            }
        }
    }

    private int GetDotCount()
    {
        // The result depends only on the text length. A 23-character text picks case 2 and returns
        // 1. Any other length picks case 4 and returns 3.
        switch ((taskText.text.Length != 23) ? 4 : ((taskText.text.Length == 24) ? 3 : 2))
        {
            case 1:
                return 0;
            case 2:
                return 1;
            case 3:
                return 2;
            case 4:
                return 3;
            default:
                return -1;
        }
    }

    public void OnButtonDown()
    {
        // While base.IsRedAlert() returns true, a press is ignored entirely.
        if (!base.IsRedAlert())
        {
            buttonHeldLocally = true;
            PressButton();
        }
    }

    public void OnButtonUp()
    {
        ReleaseButton();
    }

    private void PressButton()
    {
        buttonHeldLocally = true;

        // Editor/single-player behaviour is immediate
        if (IN_GAME_MAIN_CAMERA.singleMode)
        {
            // In single mode only the local flag is set; no static flag is changed and no event is
            // sent.
            buttonHeld = true;
            taskButtonImage.sprite = buttonHeldLocally ? heldSprite : normalSprite;
            return;
        }

        if (isNorth)
            FixStabilizeReactorNorth_IO.ThisButtonIsPushed = true;
        else
            FixStabilizeReactorSouth_IO.ThisButtonIsPushed = true;

        byte[] bytes = new byte[1];
        // The payload identifies the side, with 0 for north and 1 for south.
        bytes[0] = (byte)(isNorth ? 0 : 1);
        PhotonPlayer_TPS gamePlayer = PhotonPlayer_TPS.GamePlayer;
        Barks.BarkAPI.PhotonNetwork_RaiseStaticEvent(gamePlayer, CHK.SYSTEM_REACTER, bytes, 255, true);

        taskButtonImage.sprite = buttonHeldLocally ? heldSprite : normalSprite;
    }

    private void ReleaseButton()
    {
        buttonHeldLocally = false;

        // Editor/single-player behaviour is immediate
        if (IN_GAME_MAIN_CAMERA.singleMode)
        {
            buttonHeld = false;
            taskButtonImage.sprite = buttonHeldLocally ? heldSprite : normalSprite;
            return;
        }

        // Only a non-server client clears its static flag on release; the server leaves the flag
        // set.
        if (!InstanceFinder.IsServer)
        {
            if (isNorth)
                FixStabilizeReactorNorth_IO.ThisButtonIsPushed = false;
            else
                FixStabilizeReactorSouth_IO.ThisButtonIsPushed = false;
        }

        taskButtonImage.sprite = buttonHeldLocally ? heldSprite : normalSprite;
    }

    private void OnDisable()
    {
        // Releases a button still held when the panel closes, so the held state and flags are not
        // left set.
        if (buttonHeldLocally)
        {
            ReleaseButton();
        }
    }
}
