namespace SharedContent
{
    /// <summary>Holds the claw machines' configuration that the machines play by.</summary>
    public class ClawMachineManager : Singleton<ClawMachineManager>
    {
        public ClawMachineConfig config = new ClawMachineConfig();

        public void SetClawMachineConfig(ClawMachineConfig newConfig) => config = newConfig;
    }
}
