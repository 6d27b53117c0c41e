using System;

namespace SharedContent
{
    /// <summary>How the claw machines play: several at once or not, the pauses each allows, how fast a pause comes, and the claw used.</summary>
    [Serializable]
    public class ClawMachineConfig
    {
        public bool multiClawMachineModeEnabled;
        public int maximumAvailablePausesPerClawMachine;
        public float speedToPauseClawMachineInSeconds;
        public int activeClawConfig;
    }
}
