namespace Objects
{
    public partial class LoginBonusUnlockable
    {
        /// <summary>The kind of unlockable.</summary>
        public BaseUnlockablePrefabHandler.UnlockableType type;
        /// <summary>The unlock flag of the unlockable's variation.</summary>
        public string flag;
        /// <summary>For an emote, which emote.</summary>
        public string subType;
        /// <summary>How many weeks ago the unlockable came out.</summary>
        public int weeksOld;
    }
}
