/*
 * Reacts when the local player walks into the booth trigger while not outside, not a monster and
 * not at game over. It enables the DeconHandler, charges stamina, posts chat warnings and may
 * broadcast a quarantine for each Player-tagged entity that is not sanitisable. It then either
 * starts decontamination or, when the booth is not ready, calls SetDecontaminating(false), which
 * restarts the cooldown from now.
 */
using Handlers.GameHandlers.PlayerHandlers;
using Managers.GameManagers;
using I2.Loc;
using System;
using System.Collections.Generic;
using Photon.Pun;
using UnityEngine;

public class DeconTrigger : MonoBehaviour
{
	[SerializeField] private DeconHandler handler;
	public static DeconTrigger Instance;
	private System.Random rng = new System.Random();

	void Awake()
	{
		DeconTrigger.Instance = this;
		this.rng = new System.Random();
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if (GameManager.Instance.IsOutside || PlayerStatus.Instance.IsMonster || PlayerStatus.Instance.gameOver || !Managers.SettingsManager.Instance.CheckIfPlayerIsLocal(other.gameObject.GetComponent<PlayableEntity>()))
		{
			return;
		}
		if (!this.handler.enabled)
		{
			this.handler.enabled = true;
		}
		PlayerStatus.Instance.ConsumeStamina(GameManager.Instance.configData.staminaDeconConsumption);
		foreach (GameObject gameObject in GameObject.FindGameObjectsWithTag("Player"))
		{
			PlayableEntity component = gameObject.GetComponent<PlayableEntity>();
			if (!PlayerStatus.Instance.IsMonster && !this.handler.canDecontaminate && component.sanitisable)
			{
				Chat.instance.SendSystemMessage(LocalizationManager.GetTranslation("4027"), 214);
			}
			// Next(n) returns 0 with a chance of 1 in n, so deconQuarantineChance 4 quarantines
			// about one entity in four; a value of 0 or 1 always passes.
			if (this.handler.canDecontaminate && this.rng.Next(GameManager.Instance.configData.deconQuarantineChance) == 0 && !component.sanitisable)
			{
				Chat.instance.SendSystemMessage(LocalizationManager.GetTranslation("4028"), 214);
				PlayerNetworkController.instance.SendCustomRPC(component.PhotonView, "BroadcastRPC", new WebSocketPayload(ENetworkMsg.MSG_PLAYER_QUARANTINED, new Dictionary<string, object>
				{
					{
						"PlayerID",
						component.Id
					}
				}), RpcTarget.All, new PhotonMessageInfo());
			}
		}
		this.handler.SetDecontaminating(this.handler.canDecontaminate);
	}
}
