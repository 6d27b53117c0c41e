namespace SharedContent
{
    // The debug menu's commands, sent through the message broker to the handlers that carry them out.

    public class OnSetClawMachineConfigCommand { }

    public class OnSimulateDisconnectCommand { }

    public class OnSimulateDisconnectFromVoiceServiceCommand { }

    /// <summary>Sets the tutorial the player is in to state.</summary>
    public class OnSetTutorialStateCommand
    {
        public EClippyTutorialState state;
    }

    public class OnClearTutorialPopupPrefCommand { }

    public class OnClearMovementPopupPrefCommand { }

    public class OnTeleportPlayersToMeCommand { }

    public class OnForcefullyEndGameCommand { }

    public class OnForcefullyKillOthersCommand { }

    public class OnForcefullyKickOthersCommand { }

    public class OnForcefullyTakeHostCommand { }

    public class OnForcefullyCallMeetingCommand { }

    public class OnTriggerHuntsCommand { }

    public class OnRevealAllRolesCommand { }

    public class OnShowSuperSpeakerCommand { }

    public class OnShowSuperListenerCommand { }

    public class OnApplySabotageConfigCommand { }
}
