using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Prefabs.UI.Task_Panels.Arcade.CarnyCommand;

/// <summary>
/// The cannon's load and aim: the balloons loaded, the colour aimed at, the clowns in the cart's
/// sights, and the balloon values of its sections.
/// </summary>
public partial class CCCart
{
	[SerializeField] private byte redSectionBalloons = 1;
	[SerializeField] private byte yellowSectionBalloons = 2;
	[SerializeField] private byte blueSectionBalloons = 3;

	public byte RedSectionBalloons => redSectionBalloons;
	public byte YellowSectionBalloons => yellowSectionBalloons;
	public byte BlueSectionBalloons => blueSectionBalloons;

	/// <summary>Balloons loaded in the cannon for the next shot.</summary>
	public int CannonBalloonCount { get; set; }

	/// <summary>The balloon colour the next shot is aimed at.</summary>
	public CCBalloonCluster.BalloonColours TargetedColour { get; set; }

	/// <summary>The clown over the cart's position (254 when none is there).</summary>
	public List<byte> TargetedClowns => new List<byte> { master.FindClownAt((CartPositions)currentCartPosition) };

	public int TargetedClownsCount => TargetedClowns.Count;

	/// <summary>The section balloon values a load of this many balloons reaches.</summary>
	public byte[] CheckElligibleBalloonValues(byte numberOfBalloons) =>
		new[] { redSectionBalloons, yellowSectionBalloons, blueSectionBalloons }.Where(value => value <= numberOfBalloons).ToArray();
}

public static class CCConsts
{
	/// <summary>Seconds the cannon's firing animation lasts.</summary>
	public const float FIRING_ANIMATION_LENGTH = 1f;
}
