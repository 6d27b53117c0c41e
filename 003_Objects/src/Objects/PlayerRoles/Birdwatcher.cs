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

	/// <summary>The camera's size while the birdwatcher zooms out, and the seconds its button cools down.</summary>
	public const float ZoomedSize = 8.85f;
	public const float ZoomCooldown = 10f;

	/// <summary>The camera's size before the zoom.</summary>
	private float stockSize;

	public override void Start()
	{
		base.Start();

		// The zoom button exists only on the owner's client.
		if (!photonView.IsMine) return;

		button = UICooldownButtonHandler.CreateUICooldownButton(this, ZoomCooldown, ESprite.MagnifyingGlass, OnZoom, 0, 0, "Zoom");
		button.OnTimerReady(true);
	}

	/// <summary>A zoom the birdwatcher may no longer have (it died, or can't see) is undone.</summary>
	public override void Update()
	{
		base.Update();
		if (zoomedIn && !CanISee()) OnZoom();
	}

	public override void OnMeetingStart(string reporter)
	{
		base.OnMeetingStart(reporter);
		if (zoomedIn) OnZoom();
	}

	/// <summary>Whether the birdwatcher can look out: alive, out of a vent.</summary>
	private bool CanISee()
	{
		return Owner != null && Owner.IsAlive && !InVent;
	}

	/// <summary>The button zooms the camera out (when it can see), and back in; zooming back cools the button down.</summary>
	public void OnZoom()
	{
		if (!zoomedIn && (!CanISee() || !button.IsReady)) return;
		zoomedIn = !zoomedIn;
		Camera camera = Camera.main;
		if (zoomedIn)
		{
			if (camera != null)
			{
				stockSize = camera.orthographicSize;
				camera.orthographicSize = ZoomedSize;
			}
			return;
		}
		if (camera != null && stockSize > 0f) camera.orthographicSize = stockSize;
		if (button) button.StartCooldown();
	}

	/// <summary>
	/// deathReason defaults to None, so callers may omit it.
	/// </summary>
	public override void OnDeath(EDeathReason deathReason = EDeathReason.None)
	{
		base.OnDeath(deathReason);
		if (zoomedIn) OnZoom();
		if (button) button.gameObject.SetActive(false);
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		if (zoomedIn) OnZoom();
		if (button) button.Dispose();
		button = null;
	}
}
