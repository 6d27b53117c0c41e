namespace ClawMachine
{
    public partial class PetOfTheWeek
    {
        /// <summary>Whether a pet of the week is running.</summary>
        public bool active;
        /// <summary>How many VIP days the pet gives.</summary>
        public int vipPeriodDays;
    }
}
