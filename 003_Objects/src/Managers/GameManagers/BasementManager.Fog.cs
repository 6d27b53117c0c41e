namespace Managers.GameManagers
{
    public partial class BasementManager
    {
        /// <summary>Turns the fog feature on or off.</summary>
        private void SetFogState(bool isEnabled)
        {
            if (fogFeature != null)
                fogFeature.SetFeature(isEnabled);
        }

        /// <summary>Turns the rose door feature on or off.</summary>
        private void SetRoseDoorState(bool isEnabled)
        {
            if (roseDoorFeature != null)
                roseDoorFeature.SetFeature(isEnabled);
        }
    }
}
