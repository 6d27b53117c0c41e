/*
 * Stretches and speeds up a star particle system for a timed warp: StartWarping stamps both start
 * times, and FixedUpdate steps a state machine from WarpingUp through AtWarp and WarpingDown to
 * Idle. Clearing isWarping at any point snaps the stars back to idle on the next fixed step.
 */
using UnityEngine;

public class WarpDrive : MonoBehaviour
{
    ParticleSystem.MainModule starsMain;
    ParticleSystemRenderer stars;

    WarpState warpState;
    public bool isWarping = false;
    float startWarpRampTime;
    float startWarpTime;

    private const float WarpTimeDuration = 10.0f;
    private const float ToWarpTime = 3.0f;
    private const float SimulationSpeed = 25.0f; // arb.
    private const float StretchScale = 1f; // arb.

    private enum WarpState
    {
        WarpingUp,
        WarpingDown,
        AtWarp,
        Idle
    }

    private void Start()
    {
        stars = GetComponent<ParticleSystemRenderer>();
        starsMain = GetComponent<ParticleSystem>().main;
    }

    private void FixedUpdate()
    {
        if (isWarping)
        {
            if (warpState == WarpState.WarpingUp)
            {
                // Length grows linearly from 0 to 25 over 3 s, for example 12.5 at 1.5 s. On
                // arrival it drops to StretchScale while simulation speed jumps to 25.
                stars.lengthScale = StretchScale * SimulationSpeed * ((Time.fixedTime - startWarpRampTime)/ToWarpTime);

                if (Time.fixedTime - startWarpRampTime >= ToWarpTime)
                {
                    warpState = WarpState.AtWarp;
                    stars.lengthScale = StretchScale;
                    starsMain.simulationSpeed = SimulationSpeed;
                }
            }
            else if (warpState == WarpState.AtWarp)
            {
                // startWarpTime marks the warp's start, not the arrival, so with the 3 s ramp the
                // stars stay at warp for 7 s.
                if (Time.fixedTime - startWarpTime >= WarpTimeDuration)
                {
                    startWarpRampTime = Time.fixedTime;
                    warpState = WarpState.WarpingDown;
                }
            }
            else if (warpState == WarpState.WarpingDown)
            {
                // Speed stays at 25 while the length falls from 25 to 0 over 3 s, so the whole
                // warp lasts 13 s.
                stars.lengthScale = StretchScale * SimulationSpeed * (1 - (Time.fixedTime - startWarpRampTime)/ToWarpTime);

                if (Time.fixedTime - startWarpRampTime >= ToWarpTime)
                {
                    warpState = WarpState.Idle;
                    stars.lengthScale = 0;
                    starsMain.simulationSpeed = 1;
                    isWarping = false;
                }
            }
            
        }
        else
        {
            warpState = WarpState.Idle;
            stars.lengthScale = 0;
            starsMain.simulationSpeed = 1;
            isWarping = false;
        }
    }

    private void StartWarping()
    {
        isWarping = true;
        startWarpRampTime = Time.fixedTime;
        startWarpTime = Time.fixedTime;
        warpState = WarpState.WarpingUp;
    }
}
