namespace Managers.GameManagers
{
    /// <summary>The peck-and-claw machine: whether it takes the player's input.</summary>
    public class PeckClawManager : Singleton<PeckClawManager>
    {
        public bool inputEnabled = true;

        public void ToggleInput(bool enabled) => inputEnabled = enabled;
    }
}
