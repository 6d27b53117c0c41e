/*
 * Runs a band prop as a timed state machine: Idle, then PowerOn, then a set number of Playing
 * cycles, then PowerOff, then Idle again. InteractWithBand starts the show from Idle or stops it
 * from PowerOn or Playing. SwitchState enforces the allowed transitions, plays the matching clips
 * on the band, pyro and speaker animators, and starts the timer that leads to the next state. One
 * timer is kept in stateCoroutine, and currentCycle counts the Playing cycles between PowerOn and
 * PowerOff.
 */
using System.Collections;
using UnityEngine;

public class MallBandHandler : MonoBehaviour
{
    #region Variables

    /// <summary>
    /// Number of playing cycles before the band powers off. A value of 0 or 1 gives one cycle.
    /// </summary>
    [SerializeField] private int numOfCycles = default;
    [SerializeField] private Animator animator = default;
    [SerializeField] private Animator pyroAnimator = default;
    [SerializeField] private Animator speakerAnimator = default;

    /// <summary>
    /// Starts as None so the first switch to Idle in Start is not treated as a repeat.
    /// </summary>
    private MallBandState state = MallBandState.None;
    private int currentCycle = default;
    private Coroutine stateCoroutine = default;

    private readonly float PowerOn_Time = 2.7f;
    private readonly float PlayingCycle_Time = 5.2f;
    private readonly float PowerOff_Time = 2.7f;

    private readonly int IdleOff = Animator.StringToHash("Idle_Off");
    private readonly int PowerOn = Animator.StringToHash("Power_On");
    private readonly int PlayingCycle = Animator.StringToHash("Playing_Cycle");
    private readonly int PowerOff = Animator.StringToHash("Power_Off");
    private readonly int PyroIdle = Animator.StringToHash("PyroIdle");
    private readonly int PyroPlay = Animator.StringToHash("PyroPlay");
    private readonly int SpeakerIdle = Animator.StringToHash("SpeakerIdle");
    private readonly int SpeakerPlay = Animator.StringToHash("SpeakerPlay");

    #endregion

    #region Initialization

    private void Start()
    {
        SwitchState(MallBandState.Idle, true);
    }

    #endregion

    #region Methods

    /// <summary>
    /// Presses during PowerOff, or before Start has run, are ignored.
    /// </summary>
    public void InteractWithBand()
    {
        switch (state)
        {
            case MallBandState.Idle:
                SwitchState(MallBandState.PowerOn);
                break;
            case MallBandState.PowerOn:
            case MallBandState.Playing:
                SwitchState(MallBandState.PowerOff);
                break;
        }
    }

    /// <summary>
    /// This coroutine is not stored in stateCoroutine, so a later SwitchState does not cancel it.
    /// </summary>
    private void DelaySwitchState(MallBandState newState, float delay)
    {
        StartCoroutine(C_SwitchState(newState, delay));
    }

    private IEnumerator C_SwitchState(MallBandState newState, float delay)
    {
        yield return new WaitForSeconds(delay);

        SwitchState(newState);
    }

    /// <summary>
    /// force only bypasses the same-state check; the transition rules below still apply.
    /// </summary>
    private void SwitchState(MallBandState newState, bool force = false)
    {
        if (newState == state && !force)
            return;

        // Playing can follow only PowerOn, PowerOn can follow only Idle, and PowerOff can follow
        // anything but Idle. A timer or press that arrives out of order leaves the state
        // unchanged.
        if (newState == MallBandState.Playing && state != MallBandState.PowerOn)
            return;

        if (newState == MallBandState.PowerOn && state != MallBandState.Idle)
            return;

        if (newState == MallBandState.PowerOff && state == MallBandState.Idle)
            return;

        // Any state other than Playing cancels the pending state timer. Playing is excluded
        // because it is reached from the PowerOn timer and sets its own timer below.
        if (newState != MallBandState.Playing && stateCoroutine != null)
        {
            StopCoroutine(stateCoroutine);
            stateCoroutine = null;
        }

        state = newState;
        PlayAnimationByState(newState);

        // PowerOn moves on to Playing once the power-on clip has had time to play.
        if (newState == MallBandState.PowerOn)
            stateCoroutine = StartCoroutine(C_SwitchState(MallBandState.Playing, PowerOn_Time));

        if (newState == MallBandState.Playing)
            stateCoroutine = StartCoroutine(C_PlayCycles());

        // Once the power-off clip has played the band is idle again and can be started anew.
        if (newState == MallBandState.PowerOff)
            stateCoroutine = StartCoroutine(C_SwitchState(MallBandState.Idle, PowerOff_Time));
    }

    private IEnumerator C_PlayCycles()
    {
        yield return new WaitForSeconds(PlayingCycle_Time);

        // The entry into Playing already counted cycle 1. So with numOfCycles 3, cycles start at
        // 0, 5.2 and 10.4 s, and PowerOff comes at 15.6 s.
        while (currentCycle < numOfCycles)
        {
            PlayAnimationByState(MallBandState.Playing);
            yield return new WaitForSeconds(PlayingCycle_Time);
        }

        SwitchState(MallBandState.PowerOff);
    }

    private void PlayAnimationByState(MallBandState bandState)
    {
        switch (bandState)
        {
            case MallBandState.Idle:
                PlayAnimation(animator, IdleOff);
                break;

            case MallBandState.PowerOn:
                PlayAnimation(animator, PowerOn);
                PlayAnimation(pyroAnimator, PyroIdle);
                PlayAnimation(speakerAnimator, SpeakerIdle);
                break;

            case MallBandState.Playing:
                PlayAnimation(animator, PlayingCycle);
                PlayAnimation(pyroAnimator, PyroPlay);
                PlayAnimation(speakerAnimator, SpeakerPlay);
                // Counted here so the first cycle and each repeat from C_PlayCycles both advance
                // currentCycle; PowerOff resets it to 0.
                currentCycle++;
                break;

            case MallBandState.PowerOff:
                PlayAnimation(animator, PowerOff);
                PlayAnimation(pyroAnimator, PyroIdle);
                PlayAnimation(speakerAnimator, SpeakerIdle);
                currentCycle = 0;
                break;
        }
    }

    private void PlayAnimation(Animator currentAnimator, int animation)
    {
        currentAnimator.Play(animation);
    }

    #endregion

    [System.Serializable]
    public enum MallBandState
    {
        None,
        Idle,
        PowerOn,
        Playing,
        PowerOff,
    }
}
