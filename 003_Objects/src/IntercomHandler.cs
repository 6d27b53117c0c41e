/*
 * Drives an intercom panel in one of two modes chosen in the inspector. In Space mode, the first
 * press starts Broadcasting, which sends an intercom broadcast and shows a recording prompt. The
 * following release plays a closing clip, and DelayAndClose advances the task once and closes the
 * panel after six seconds. In Retro mode, each press broadcasts and each release stops the audio.
 * intercomReady gates releases and is cleared on disable, and isFixed makes the panel close as
 * soon as it is enabled.
 */
using System.Collections;
using Handlers.GameHandlers.TaskHandlers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public partial class IntercomHandler : MonoBehaviour
{
    private enum IntercomType : byte
    {
        Space,
        Retro
    }
    
    [SerializeField] private IntercomType intercomType;
    /// <summary>
    /// ConditionalField ties each of these fields to one intercom type: screenText is used only by
    /// Space and lightImage only by Retro.
    /// </summary>
    [SerializeField, ConditionalField("intercomType", IntercomType.Space)] private TextMeshProUGUI screenText;
    [SerializeField] private Image button;
    [SerializeField] private Sprite[] buttonSprites;
    [SerializeField, ConditionalField("intercomType", IntercomType.Retro)] private Image lightImage;
    [SerializeField] private Color[] lightColors;
    
    /// <summary>
    /// Index 1 is the press sound and index 2 the Space release clip, so at least three clips are
    /// needed.
    /// </summary>
    [SerializeField] public AudioClip[] sfx;
    public AudioSource audioSource;
    
    private TaskPanelHandler parentTaskPanelHandler;

    private bool intercomReady; //Prevent claiming task until a message has been read.
    private bool hasBroadcasted;
    private bool isFixed;

    public void Awake()
    {
        parentTaskPanelHandler = GetComponentInParent<TaskPanelHandler>();
    }
    
    private void OnEnable()
    {
        // A fixed intercom closes at once and skips the per-mode setup below.
        if(isFixed)
        {
            ClosePanel();
            return;
        }
        switch (intercomType)
        {
            case IntercomType.Space:
                // Space blocks auto close until DelayAndClose turns it back on.
                parentTaskPanelHandler.parentTask.CanAutoClose = false;
                screenText.text = "PRESS BUTTON TO START";
                intercomReady = false;
                break;
            case IntercomType.Retro:
                parentTaskPanelHandler.parentTask.CanAutoClose = true;
                lightImage.color = lightColors[0];
                intercomReady = true;
                break;
            default:
                intercomReady = true;
                break;
        }
        parentTaskPanelHandler.parentTask.isInteracting = false;
        ResetIO();
    }

    public void ResetIO()
    {
        audioSource.Stop();
        button.sprite = buttonSprites[0];
    }

    public void ButtonPressed()
    {
        switch (intercomType)
        {
            case IntercomType.Space:
                // A Space press once the panel is ready falls through to the sound and sprite
                // below without broadcasting.
                if (!intercomReady)
                {
                    // The first Space press only starts recording and returns before the press
                    // sound and pressed sprite.
                    StartCoroutine(Broadcasting());
                    return;
                }
                break;
            case IntercomType.Retro:
                BroadcasterHandler.instance.NewBroadcast(BroadcasterHandler.BroadcastType.Intercom);
                break;
            default:
                BroadcasterHandler.instance.NewBroadcast(BroadcasterHandler.BroadcastType.Intercom);
                break;
        }

        audioSource.clip = sfx[1];
        audioSource.time = 0;
        audioSource.Play();
        button.sprite = buttonSprites[1];
    }
    
    public void ButtonReleased()
    {
        // Before the first Space press nothing is ready, so a release is ignored.
        if (!intercomReady) return;
        button.sprite = buttonSprites[0];
        
        switch (intercomType)
        {
            case IntercomType.Space:
                screenText.text = "";
                audioSource.Stop();
                audioSource.clip = sfx[2];
                audioSource.time = 0;
                audioSource.Play();
                StartCoroutine(DelayAndClose(6));
                break;
            default:
                audioSource.Stop();
                break;
        }
    }
    
    private IEnumerator Broadcasting()
    {
        // This is set before the first yield, so a release right after the press already sees the
        // intercom as ready.
        intercomReady = true;
        BroadcasterHandler.instance.NewBroadcast(BroadcasterHandler.BroadcastType.Intercom);

        screenText.color = new Color(0.7843138f, 0.4470589f, 0.9411765f, 1);
        screenText.text = "RECORDING\nHOLD BUTTON";

        yield return new WaitForSeconds(0.5f);
        // Clears the prompt after half a second only if the intercom is no longer ready.
        if (!intercomReady) screenText.text = "";
    }

    private void OnDisable()
    {
        intercomReady = false;
    }

    private IEnumerator DelayAndClose(float time)
    {
        parentTaskPanelHandler.parentTask.CanAutoClose = true; //Do this first
        // Only the first finished broadcast advances the task step; later ones close at once when
        // fixed, or else wait out the delay.
        if (!hasBroadcasted)
        {
            parentTaskPanelHandler.parentTask.NextStep();
            hasBroadcasted = true;
        }
        else if (isFixed)
        {
            audioSource.Stop();
            ClosePanel();
            intercomReady = false;
            yield break;
        }
        // ButtonReleased passes 6, so the panel closes six seconds after the release.
        yield return new WaitForSeconds(time);
        intercomReady = false;
        ClosePanel();
    }

    public void SetBroadcasted(bool _hasBroadcasted)
    {
        hasBroadcasted = _hasBroadcasted;
    }

    public void SetAsFixed(bool _isFixed)
    {
        isFixed = _isFixed;
    }

    public void ClosePanel()
    {
        // Closing goes through the parent task's interaction toggle rather than hiding this object
        // directly.
        parentTaskPanelHandler.parentTask.ToggleInteract();
    }
}
