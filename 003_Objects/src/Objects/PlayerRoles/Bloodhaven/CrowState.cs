namespace Objects.PlayerRoles.Bloodhaven
{
	/// <summary>
	/// The Crow's form (kept beside Crow rather than inside it, so the entity that carries it does not
	/// wait on the role). Order matters: Update treats any state above Normal as a transformed form
	/// via a greater-than comparison.
	/// </summary>
	public enum CrowState
	{
		Normal, Trance, Transformed, Nest = Normal
	}
}
