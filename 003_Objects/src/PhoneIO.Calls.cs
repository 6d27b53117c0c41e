using System;
using UnityEngine;

/// <summary>
/// The phone's place on the map and when it takes input.
/// </summary>
public partial class PhoneIO
{
	/// <summary>The places a phone call is made from (a phone's id names its place).</summary>
	public enum ECall
	{
		None,
		Lobby,
		Office,
		School,
		Garage,
		Kitchen,
		Basement
	}

	private float inputEnabledUntil;

	public ECall GetCallLocation => Enum.TryParse(id, true, out ECall call) ? call : ECall.None;

	/// <summary>Whether the phone can be used now.</summary>
	public bool InputEnabled => Time.time < inputEnabledUntil && (interactable == null || interactable.enabled);

	/// <summary>Puts the phone back as it was at the start: usable, no input window.</summary>
	public void Reset()
	{
		inputEnabledUntil = 0f;
		if (interactable != null)
			interactable.enabled = true;
	}

	/// <summary>Takes input for the given seconds from now (none with 0).</summary>
	public void EnableInputForSeconds(float seconds)
	{
		inputEnabledUntil = Time.time + seconds;
		if (interactable != null)
			interactable.enabled = seconds > 0f;
	}

	public void DisableInteraction()
	{
		inputEnabledUntil = 0f;
		if (interactable != null)
			interactable.enabled = false;
	}
}
