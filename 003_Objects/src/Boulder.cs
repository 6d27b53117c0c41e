/*
 * Public methods set or clear the shared static GameHandler.isBallRolling flag; the two sound
 * methods have empty bodies.
 */
using Handlers.GameHandlers;
using UnityEngine;

public class Boulder : MonoBehaviour
{
    public void PlayRollingSound()
    {
    }

    public void PlayCrashSound()
    {
    }

    public void SetBallRollingTrue()
    {
        GameHandler.isBallRolling = true;
    }

    public void SetBallRollingFalse()
    {
        GameHandler.isBallRolling = false;
    }
}
