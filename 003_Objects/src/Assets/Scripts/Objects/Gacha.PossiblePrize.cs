namespace Assets.Scripts.Objects
{
    public partial class GachaPossiblePrize
    {
        // The key of the prize's icon, as the back-end sends it; the claw machine's prize cards are laid out by it.
        public string icon;
    }
}
