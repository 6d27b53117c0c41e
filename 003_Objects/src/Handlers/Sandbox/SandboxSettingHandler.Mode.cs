namespace Handlers.Sandbox
{
    /// <summary>The handler as the sandbox mode drives it: shown at the start, shut at the end, following the host's settings.</summary>
    public partial class SandboxSettingHandler
    {
        /// <summary>The handler's objects are shown.</summary>
        public void EnableObjects() => gameObject.SetActive(true);

        /// <summary>The panel shuts at once, answering nothing: it is hidden and its gamepad navigation stops.</summary>
        public void ForceShutDown()
        {
            settingsContainer.SetActive(false);
            panelAnimator.enabled = false;
            EnableGamepadNavigation(false);
        }

        /// <summary>The host's settings rule: the setup controls are enabled only while the local player answers them.</summary>
        public void HandleHostSettings() => DisableAllUIElements();
    }
}
