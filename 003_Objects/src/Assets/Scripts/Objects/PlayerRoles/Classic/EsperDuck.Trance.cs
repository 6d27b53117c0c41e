using System.Collections;
using Managers;
using Photon.Pun;
using UnityEngine;

namespace Assets.Scripts.Objects.PlayerRoles.Classic;

public partial class EsperDuck
{
	/// <summary>Every client marks the player the esper entranced.</summary>
	private void RpcTranceStart(string targetId)
	{
		if (photonView != null) photonView.RPC(nameof(ReceiveTranceStart), RpcTarget.All, targetId);
		else ReceiveTranceStart(targetId);
	}

	/// <summary>Every client drops the esper's trance.</summary>
	private void RpcTranceEnd(string targetId)
	{
		if (photonView != null) photonView.RPC(nameof(ReceiveTranceEnd), RpcTarget.All, targetId);
		else ReceiveTranceEnd(targetId);
	}

	[PunRPC]
	public void ReceiveTranceStart(string targetId)
	{
		hasTarget = true;
		PlayerManager.Instance.SetTranceTarget(targetId);
	}

	[PunRPC]
	public void ReceiveTranceEnd(string targetId)
	{
		hasTarget = false;
		if (PlayerManager.Instance.TranceTarget == targetId) PlayerManager.Instance.ClearTranceTarget();
	}

	/// <summary>The telepathy button cools down for the esper's telepathic cooldown.</summary>
	private IEnumerator cooldownTelepathic()
	{
		if (telepathicButton != null) telepathicButton.StartCooldown(telepathicCooldown);
		yield return new WaitForSeconds(telepathicCooldown);
	}
}
