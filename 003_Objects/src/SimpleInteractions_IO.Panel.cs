using System.Linq;
using TELTAVEL.API;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

/// <summary>
/// The panel's own parts: its sound source, frame, click button and the button the gamepad goes
/// back to, the cursor's reset height, the gamepad's state, the element grabbed and the release
/// targets, and the key its completion is saved under.
/// </summary>
public partial class SimpleInteractions_IO
{
    [SerializeField] private AudioSource soundSource;
    [SerializeField] private RectTransform curFrame;
    [SerializeField] private Button clickButton;
    [SerializeField] private Selectable _selectedButton;

    /// <summary>The height (in the frame's units) the cursor is put back to at a step's start.</summary>
    [SerializeField] private float panelHeightResolutionRatio;

    private float resetCursorPositionY;
    private float initResetCursorPosY;

    /// <summary>Whether a gamepad is plugged in.</summary>
    public enum GamepadState
    {
        Disconnected,
        Connected
    }

    private GamepadState gamepadState => Gamepad.current != null ? GamepadState.Connected : GamepadState.Disconnected;

    /// <summary>The panel's canvas's rect.</summary>
    private RectTransform CanvasRect => canvas != null ? canvas.transform as RectTransform : transform as RectTransform;

    /// <summary>The element held now (none when nothing is).</summary>
    public InteractiveElement CurrentlyGrabbed => selectedElement;

    /// <summary>The targets a grab is released on for the step (a filled one is set to null).</summary>
    public RectTransform[] CurrentTargetsToCompleteRelease { get; set; }

    /// <summary>The first target still to fill (none when all are filled).</summary>
    public ReleaseTarget CurrentReleaseTarget =>
        new ReleaseTarget(CurrentTargetsToCompleteRelease?.FirstOrDefault(target => target != null));

    /// <summary>The place of the unfilled target nearest the element held (0 when there is none).</summary>
    public int NearestReleaseTargetIndex
    {
        get
        {
            RectTransform[] targets = CurrentTargetsToCompleteRelease;
            if (targets == null || CurrentlyGrabbed == null)
                return 0;
            Vector3 held = CurrentlyGrabbed.Element.transform.position;
            int nearest = 0;
            float best = float.MaxValue;
            for (int i = 0; i < targets.Length; i++)
            {
                if (targets[i] == null)
                    continue;
                float distance = Vector3.Distance(held, targets[i].position);
                if (distance < best)
                {
                    best = distance;
                    nearest = i;
                }
            }
            return nearest;
        }
    }

    /// <summary>The key the panel's completion is saved under (by the panel's name).</summary>
    private StorageKey key_completedTasks => new StorageKey(gameObject.name + "/completedTasks");

    /// <summary>Whether the player uses the gamepad now.</summary>
    private bool IsUsingGamepad() => InputManager.selectInput == InputManager.control.GAMEPAD;

    /// <summary>A release target of the panel, as the gamepad's cursor selects it.</summary>
    public class ReleaseTarget
    {
        private readonly RectTransform rect;

        public ReleaseTarget(RectTransform rect) => this.rect = rect;

        public RectTransform GetRect() => rect;
    }
}
