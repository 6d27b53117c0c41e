/*
 * Adds up elapsed time in FixedUpdate, where Time.deltaTime gives the fixed step. Past 1140
 * seconds it shows an inactivity warning. At 1200 seconds, one minute later, it disconnects and
 * shows a notice whose callback switches the UI to HOME.
 */
using UnityEngine;

namespace Managers.GameManagers
{
    public class AutoKickManager : MonoBehaviour
    {
        private float kickTimer = 0;
        private int warningSeconds = 1140;
        private int kickSeconds = 1200;
        private bool didWarning = false;
        private bool didKick = false;

        private void FixedUpdate()
        {
            if (kickTimer >= warningSeconds && !didWarning)
            {
                NotificationPanel.Instance.SetOutputText("You've been inactive for a while. \nYou will get kicked soon if there is no activity.");
                didWarning = true;
            }

            if (kickTimer >= kickSeconds && !didKick)
            {
                GameManager.Instance.Disconnect(null, true);
                NotificationPanel.Instance.SetOutputText("Kicked for being inactive.", () => UIFlowManager.Instance.UIStateMachine.ToState(EUIStates.HOME));

                didKick = true;
            }
            
            kickTimer += Time.deltaTime;
        }

        public void ResetKickTimer()
        {
            // Only the elapsed time is zeroed; didWarning and didKick keep their values, so each
            // message fires at most once per component.
            kickTimer = 0;
        }
    }
}
