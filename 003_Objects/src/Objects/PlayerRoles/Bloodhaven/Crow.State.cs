/*
 * Declares the crow's states as an enum nested in the Crow class.
 */
namespace Objects.PlayerRoles.Bloodhaven
{
	// The crow's states.
	public partial class Crow
	{
		public enum CrowState
		{
			/// <summary>
			/// Nest shares Normal's value (0), so the two compare equal.
			/// </summary>
			Normal, Trance, Transformed, Nest = Normal
		}
	}
}
