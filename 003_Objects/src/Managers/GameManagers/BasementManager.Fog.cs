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
    }
}
