using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The lounge's list of the room's members, as figures, with their colours and shown names.
/// </summary>
public class PlayerPhone : MonoBehaviour
{
	public static PlayerPhone Instance => StaticInstanceHandler<PlayerPhone>.Instance;

	public static PlayerPhone instance => Instance;

	public List<CardGame.Frame> memberPlayers = new List<CardGame.Frame>();

	public Color[] colors = { Color.red, Color.blue, Color.green, Color.yellow, Color.magenta, Color.cyan, Color.white };

	/// <summary>The colour of the index; white for -1 or an index past the list.</summary>
	public Color get_color(int index) => index >= 0 && index < this.colors.Length ? this.colors[index] : Color.white;

	/// <summary>A member's name as shown: trimmed, or "?" when empty.</summary>
	public string get_display_name_formatted(string name) => string.IsNullOrWhiteSpace(name) ? "?" : name.Trim();
}
