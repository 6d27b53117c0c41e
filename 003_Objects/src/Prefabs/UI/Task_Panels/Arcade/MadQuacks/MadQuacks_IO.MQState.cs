using System;

namespace Prefabs.UI.Task_Panels.Arcade.MadQuacks;

/// <summary>The states of a Mad Quacks round as its pieces hear them.</summary>
public static class MQMasterController
{
    public enum MQStateEvents
    {
        Stop,
        Reset,
        Play
    }
}

/// <summary>
/// The round's state as its pieces (the bonus items) follow it: playing or stopped, and the reset
/// between rounds, which is told as Reset then Play.
/// </summary>
public partial class MadQuacks_IO
{
    private Action<MQMasterController.MQStateEvents> onMQEvent;
    private bool mqStateHooked;
    private bool mqResetting;

    /// <summary>Raised with each change of the round's state.</summary>
    public event Action<MQMasterController.MQStateEvents> OnMQEvent
    {
        add
        {
            if (!mqStateHooked)
            {
                mqStateHooked = true;
                OnResetGame += TellMQReset;
            }
            onMQEvent -= value;
            onMQEvent += value;
        }
        remove => onMQEvent -= value;
    }

    /// <summary>The round's state: Reset while a reset is told, else Play while a round runs and Stop otherwise.</summary>
    public MQMasterController.MQStateEvents CurrentMQState =>
        mqResetting ? MQMasterController.MQStateEvents.Reset
        : isPlaying ? MQMasterController.MQStateEvents.Play
        : MQMasterController.MQStateEvents.Stop;

    private void TellMQReset()
    {
        mqResetting = true;
        try
        {
            onMQEvent?.Invoke(MQMasterController.MQStateEvents.Reset);
        }
        finally
        {
            mqResetting = false;
        }
        onMQEvent?.Invoke(CurrentMQState);
    }
}
