using System.Collections;
using Handlers.GameHandlers.PlayerHandlers;
using Photon.Pun;
using UnityEngine;

namespace Assets.Scripts.Objects.PlayerRoles.Classic;

public partial class Stalker
{
	public const string MarkerSpritePath = "Sprites/UI/stalker_target_marker";

	/// <summary>The marker shown over the stalked player.</summary>
	private Sprite uiMarkerSprite => Resources.Load<Sprite>(MarkerSpritePath);

	/// <summary>Every client sets the stalker's target (an empty reference clears it).</summary>
	private void RpcSetTarget(EntityReference newTarget)
	{
		string targetId = newTarget != null && newTarget.HasEntity() ? newTarget.ownerID : string.Empty;
		if (photonView != null) photonView.RPC(nameof(ReceiveSetTarget), RpcTarget.All, targetId);
		else ReceiveSetTarget(targetId);
	}

	[PunRPC]
	public void ReceiveSetTarget(string targetId)
	{
		target = string.IsNullOrEmpty(targetId) ? null : new EntityReference(targetId);
		if (target != null && !target.HasEntity()) target = null;
	}

	/// <summary>The stalk button cools down for its full cooldown.</summary>
	private IEnumerator cooldownStalk()
	{
		float seconds = button != null ? (float)button.DefaultCooldown : 0f;
		if (button != null) button.StartCooldown(seconds);
		yield return new WaitForSeconds(seconds);
	}
}
