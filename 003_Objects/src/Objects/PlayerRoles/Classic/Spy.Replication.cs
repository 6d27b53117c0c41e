namespace Objects.PlayerRoles.Classic
{
    public partial class Spy
    {
        /// <summary>Whether the spy's replications carry the details of its ability (once it revealed someone).</summary>
        private bool addAbilityReplicationDetails;
    }
}
