namespace Objects
{
    public partial class Unlockable
    {
        /// <summary>The cosmetic's name.</summary>
        public string Name => name;
    }
}
