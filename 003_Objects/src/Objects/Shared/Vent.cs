/*
 * Part of Vent: its id, name, location, position and connected vent strings.
 */
using UnityEngine;

namespace Objects.Shared;

public partial class Vent
{
	public string ventId;

	public string ventName;

	public string[] connectedVents;

	public string ventLocation;

	public Vector2 ventPosition;
}
