/*
 * Holds the roofs, a fade time, room rules, four roof movement states and the last room name.
 */
using Assets.Scripts.Objects;
using UnityEngine;

namespace Handlers.GameHandlers;

public partial class RoofHandler : MonoBehaviour
{
	public enum RoofState
	{
		MovingInside,
		MovingOutside,
		MovingFarAway,
		MovingNearby
	}

	[SerializeField]
	public Roof[] roofs;

	[SerializeField]
	public float fadeTime;

	[SerializeField]
	public RoomRules roomRules;

	/// <summary>
	/// Starts as null because it has no initializer.
	/// </summary>
	private string prevRoom;
}
