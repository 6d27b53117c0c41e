using Managers;
using UnityEngine;

namespace Handlers.GameHandlers;

public partial class GameModeSetup_HNS
{
    /// <summary>How a hide-and-seek round ends.</summary>
    public enum EResult
    {
        None,
        GoalOut_HiderDead
    }

    /// <summary>The hide-and-seek mode's setup loaded; null while none is.</summary>
    public static GameModeSetup_HNS Instance => Object.FindObjectOfType<GameModeSetup_HNS>();

    /// <summary>How the round ended; None while it runs.</summary>
    public EResult Result { get; private set; }

    /// <summary>The round is clear with the result: it is kept, and told to the result's listeners.</summary>
    public void Send_GameIsClear(EResult result)
    {
        Result = result;
        EventManager.TriggerEvent(nameof(Send_GameIsClear), result);
    }
}
