using System;

/// <summary>
/// The places of the game the player can be in, by name (e.g. "Main Menu", "Tree").
/// </summary>
public static class LOCATION
{
	/// <summary>Whether the stored location is the named one; the stored location comes back through activeLocation.</summary>
	public static bool IsActiveLocation(string _name, string _storedLocation, out string activeLocation)
	{
		activeLocation = _storedLocation;
		return string.Equals(_name, _storedLocation, StringComparison.OrdinalIgnoreCase);
	}
}
