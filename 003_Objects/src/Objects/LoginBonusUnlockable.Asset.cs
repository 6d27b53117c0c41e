namespace Objects
{
    /// <summary>Where the unlockable's picture lies: under its kind's folder, by its id.</summary>
    public partial class LoginBonusUnlockable
    {
        public string GetAssetName() => unlockableId;

        public string GetUnlockableBundlePath() => type.ToString();
    }
}
