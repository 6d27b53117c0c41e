using Handlers.GameHandlers.PlayerHandlers;
using Managers;
using Managers.GameManagers;
using Managers.PlayerManagers;
using Objects.PlayerRoles.Classic;
using Objects.Shared;
using Photon.Pun;
using TMPro;
using UnityEngine;
using UnityEngine.Scripting;

namespace Objects.PlayerRoles;

/// <summary>
/// Preserve keeps Unity's code stripping from removing this class. RegisterRole binds it to its
/// RoleType.
/// </summary>
[Preserve]
[RegisterRole(RoleType.Birdwatcher)]
public class Birdwatcher : Goose
{
	private UICooldownButton button;

	/// <summary>
	/// Tracks whether the zoomed view is active, so the zoom can be undone when the state changes.
	/// </summary>
	private bool zoomedIn;

	public override string Name => null;

	public override string SpotlightText => null;

	public override int Difficulty => 0;

	public override void Start()
	{
	}

	public override void Update()
	{
	}

	public override void OnMeetingStart(string reporter)
	{
	}

	private bool CanISee()
	{
		return false;
	}

	public void OnZoom()
	{
	}

	/// <summary>
	/// deathReason defaults to None, so callers may omit it.
	/// </summary>
	public override void OnDeath(EDeathReason deathReason = EDeathReason.None)
	{
	}

	public override void OnDestroy()
	{
	}
}
