namespace Objects.PlayerRoles.Bloodhaven
{
	/// <summary>
	/// The crow's forms, which every player entity records (PlayableEntity.CrowState): kept apart from
	/// the role's body so the entity builds without it.
	/// </summary>
	public partial class Crow
	{
		/// <summary>
		/// Order matters: Update treats any state above Normal as a transformed form via a
		/// greater-than comparison.
		/// </summary>
		public enum CrowState
		{
			Normal, Trance, Transformed, Nest = Normal
		}
	}
}
