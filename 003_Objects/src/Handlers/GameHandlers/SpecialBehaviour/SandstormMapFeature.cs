/*
 * Runs a sandstorm by enabling the assigned smog handler and turning its smog on. The handler's
 * enabled flag is the on/off state that IsSandstormOn reports. Ending also clears the smog effect,
 * and does nothing when no handler is set.
 */
using UnityEngine;
using Managers.GameManagers;
using Handlers.GameHandlers.SpecialBehaviour.SabotageHandlers;

namespace Handlers.GameHandlers.SpecialBehaviour
{
    public class SandstormMapFeature : MapFeature
    {
        [Header("Sandstorm")]
        [SerializeField]
        SmogHandler smogHandler = null;

        public void StartSandstorm()
        {
            smogHandler.enabled = true;
            smogHandler.ToggleSmogEnabled(true, false);
        }

        public void EndSandstorm()
        {
            if (smogHandler == null)
                return;

            smogHandler.enabled = false;
            smogHandler.ToggleSmogEnabled(false, false);
            smogHandler.ClearSmogEffect();
        }

        public void SetTimer(int time)
        {
            // Passes the end time straight to the smog handler.
            smogHandler.SetEndSmogTimer(time);
        }

        public bool IsSandstormOn()
        {
            return smogHandler.enabled;
        }
    }
}
