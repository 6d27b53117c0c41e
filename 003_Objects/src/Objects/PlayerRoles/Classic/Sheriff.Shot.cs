namespace Objects.PlayerRoles.Classic
{
    public partial class Sheriff
    {
        /// <summary>Whether the sheriff is shooting itself (a wrong shot), and whether it is shapeshifted.</summary>
        public bool Suiciding { get; private set; }
        public bool Shapeshifting { get; private set; }

        /// <summary>The goose shapeshifts (or goes back to its look): a sheriff that shot shows as a goose.</summary>
        private void Goose_Shapeshift(bool shapeshifted) => Shapeshifting = shapeshifted;
    }
}
