using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The special (night) cosmetics of Bloodhaven: the list of them handed out, and the light mask of
/// the day or of the night.
/// </summary>
public class SpecialCosmeticHandler : MonoBehaviour
{
	public static SpecialCosmeticHandler Instance => StaticInstanceHandler<SpecialCosmeticHandler>.Instance;

	[SerializeField]
	private Color dayLightMask = Color.white;

	[SerializeField]
	private Color nightLightMask = new Color(0.35f, 0.35f, 0.55f);

	/// <summary>The special cosmetics handed out this match.</summary>
	public List<AssignedSpecialCosmetics> SpecialCosmetics { get; private set; } = new List<AssignedSpecialCosmetics>();

	public void InitSpecialCosmeticsList() => SpecialCosmetics = new List<AssignedSpecialCosmetics>();

	public Color GetLightMaskForCycleState(bool night) => night ? nightLightMask : dayLightMask;
}
