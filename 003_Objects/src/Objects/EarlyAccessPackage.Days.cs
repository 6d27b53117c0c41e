namespace Objects
{
    public partial class EarlyAccessPackage
    {
        /// <summary>How many days the early access lasts.</summary>
        public int accessDays;

        public EarlyAccessPackage()
        {
        }

        /// <summary>The package of the player's early access item.</summary>
        public EarlyAccessPackage(UserUnlockableGGDResponse response)
        {
            unlockableId = response.item.id;
            accessDays = response.accessDays;
        }
    }
}
