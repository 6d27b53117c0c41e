/*
 * Runs a one-button warp panel: ClickButton starts a chain of delayed callbacks that swaps the
 * button sprite and plays two effects. StartWarpSequence then animates the status text and
 * completes the task. OnEnable selects the button for gamepad players and subscribes a cursor
 * handler once for the component's lifetime.
 */
using Prefabs.UI.Task_Panels.Common;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ActivateWarp_IO : TaskPanel
{
    [SerializeField] private GameObject button;
    [SerializeField] private Sprite[] buttonImages;
    [SerializeField] private TMPro.TextMeshProUGUI text;
    [SerializeField] private AudioClip[] sfx;
    [SerializeField] private float buttonDownDuration;
    private float buttonSpringStartTime;
    UnityEngine.UI.Image buttonImage;
    private bool moveCursorSubscribed;

    protected override void OnEnable()
    {
        base.OnEnable();

        button.GetComponent<NavigationControl>().enabled = false;

        StartCoroutine(CallWithDelay(0f, () =>
        {
            if (!ControllerHelper.IsUsingGamepad)
                return;

            GameHelper.SetSelectedGameObject(button);

            if (moveCursorSubscribed)
                return;
            moveCursorSubscribed = true;

            ControllerHelper.OnMoveCursor += (direction) =>
            {
                // The handler is never removed, so it must return when this panel is destroyed or
                // inactive.
                if (this == null || !isActiveAndEnabled)
                    return;
                GameHelper.SetSelectedGameObject(button);
                
                GetComponent<GamepadTaskHelper>().HightlightLocation(GetComponent<GamepadTaskHelper>().GetGameObject(direction));
            };
        }));
    }
    public void ClickButton()
    {
        buttonSpringStartTime = Time.fixedTime;
        PlayConfirmSound();
        
        // Timing from a click at 0 s: sfx[0] and the sprite swap come at 1 s, and sfx[1] and the
        // sequence start at 2 s. WARPING shows at 5 s and gains a dot at 6, 7 and 8 s, and
        // CompleteTask runs at 14 s.
        StartCoroutine(CallWithDelay(1f, () =>
        {
            button.GetComponent<NavigationControl>().enabled = false;
            if (SFXSource != null)
            {
                SFXSource.clip = sfx[0];
                SFXSource.Play();
            }
            buttonImage = button.GetComponent<Image>();
            buttonImage.overrideSprite = buttonImages[1];
            // Image draws overrideSprite when one is set, so setting both makes the new sprite
            // show either way.
            buttonImage.sprite = buttonImages[1];
            StartCoroutine(CallWithDelay(1f, () =>
            {
                if (SFXSource != null)
                {
                    SFXSource.clip = sfx[1];
                    SFXSource.Play();
                    // The warp sequence starts only when SFXSource exists, so without it this
                    // chain never reaches CompleteTask.
                    StartCoroutine(StartWarpSequence());
                }
            }));
        }));
    }
    private void FixedUpdate()
    {
        // Keeps the start time for buttonDownDuration seconds, then sets it to -1; with a duration
        // of 0.5 and a click at 10.0 s, it clears on the first step at or after 10.5 s.
        if (buttonSpringStartTime > 0 && buttonSpringStartTime + buttonDownDuration > Time.fixedTime)
            return;

        buttonSpringStartTime = -1f;
    }
    private IEnumerator StartWarpSequence()
    {
        StartCoroutine(CallWithDelay(3f, () =>
        {
            text.text = "WARPING";
            StartCoroutine(CallWithDelay(1f, () =>
            {
                text.text = "WARPING.";
                StartCoroutine(CallWithDelay(1f, () =>
                {
                    text.text = "WARPING..";
                    StartCoroutine(CallWithDelay(1f, () =>
                    {
                        text.text = "WARPING...";
                        StartCoroutine(CallWithDelay(6, () =>
                        {
                            // The warp done: the task completes with the correct sound as the panel closes.
                            CompleteTask();
                        }));
                    }));
                }));
            }));
        }));
        yield return null;
    }
}
