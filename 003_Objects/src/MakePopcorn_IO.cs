/*
 * Completes a popcorn-making task as soon as the panel is enabled. On the first enable it counts
 * the task for the local participant and raises the completion event for everyone. It plays the
 * stove sounds, and 2.5 seconds later MakePopcorn starts the cooking animation and marks the panel
 * completed so later enables do nothing. The Use input action destroys the panel, and ResetIO
 * restores the cook button and clears the flags.
 */
using Managers.GameManagers;
using System;
using System.Collections;
using System.Collections.Generic;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using TMPro;
using ExitGames.Client.Photon;
using static Utils;
using UnityEngine.InputSystem;

public partial class MakePopcorn_IO : TaskPanel 
{
    
    [SerializeField] private Animator animator;
    [SerializeField] private Button cookButton;

    [SerializeField] private Sprite cookButtonOn;
    [SerializeField] private Sprite cookButtonOff;

    [Separator("Sound", true)]
    [SerializeField] private AudioClip buttonClick;
    [SerializeField] private AudioClip flameOnStove;
    
    private const float COOK_DURATION = 60f;
    private float cookStartTime;
    private float cookRemainingTime;
    private bool isCooking;
    private bool isCompleted;
    private InputAction useInputAction;

    protected override void OnEnable()
    {
        if (!isCompleted)
        {
            // Looks up the Use action only on the first enable and keeps it for later enables.
            useInputAction ??= PlayerInputManager.Instance.FindAction(PInput.GameplayActions.Use);
            useInputAction.performed += UseInputAction_performed;
            StartCoroutine(PlaySoundAndClose(2.5f));
            tag = "Untagged";

            //Raise event telling that this tasks was finished
            GameManager.GetMyParticipantInfo().TasksCompleted++;
            GameManager.RaiseEventForAll(GameManager.ENDLESS_TASK_COMPLETE);
            // MakePopcorn sets isCompleted, so the task is counted only once per round until
            // ResetIO clears it.
            TimeUtils.DelayExecution(this, MakePopcorn, 2.5f);
        }

    }
    
    private void OnDisable()
    {
        // Unsubscribes so a disabled or destroyed panel no longer reacts to Use.
        if (useInputAction != null)
            useInputAction.performed -= UseInputAction_performed;
    }

    private void FixedUpdate()
    {
        
    }

    public void MakePopcorn()
    {
        animator.SetBool("IsCooking",true);
        // Plays the click and flame sounds a second time, and schedules another flame stop.
        StartCoroutine(PlaySoundAndClose(2.5f));
        isCooking = false;
        isCompleted = true;
    }

    public void ResetIO()
    {
        animator.SetBool("IsCooking",false);
        cookButton.GetComponent<Image>().sprite = cookButtonOff;
        cookButton.enabled = true;
        // Resets the timer to COOK_DURATION, 60 seconds.
        cookRemainingTime = COOK_DURATION;
        isCooking = false;
        isCompleted = false;
    }

    private IEnumerator PlaySoundAndClose(float delay)
    {
        AudioManager.PlayOneShotSound(buttonClick);
        AudioManager.PlayOneShotSound(flameOnStove);
        yield return new WaitForSeconds(delay);
        // The flame clip stops 3 seconds after the wait, so 5.5 seconds after it starts when delay
        // is 2.5.
        StartCoroutine(DelayStopSound(3f));
    }
    
    private IEnumerator DelayStopSound(float delay)
    {
        yield return new WaitForSeconds(delay);
        AudioManager.StopSound(flameOnStove);
    }

    private void UseInputAction_performed(InputAction.CallbackContext context)
    {
        Destroy(gameObject);
    }
}
