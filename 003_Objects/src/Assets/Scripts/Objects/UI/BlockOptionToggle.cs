/*
 * Drives one player-moderation toggle row whose blockType selects the action. Init stores the
 * reporting handler and user ID and fills the label's placeholder. SetToggle then kicks, blocks or
 * unblocks that user and plays a transition sound.
 */
using System;
using Assets.CoreScripts;
using Managers;
using Newtonsoft.Json;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Objects.UI;

public partial class BlockOptionToggle : MonoBehaviour
{
	[Header("UI")]
	public BlockOptionType blockType;
	public TMP_Text text;
	public Toggle toggle;
	public TranslationItem translation;

	[Header("Included")]
	public BlockOptionToggle[] includedToggles;
	public GameObject[] includedObjects;

	public bool isOnlyHost;

	private PlayerReportingHandler playerReporting;
	private string userId;

	public void Init(PlayerReportingHandler handler, string uid, string nickname)
	{
		playerReporting = handler;
		userId = uid;

		// An empty translation key puts the nickname into the label, otherwise the translated text
		// is used. The label is overwritten, so a second Init finds its placeholder already
		// filled.
		var textToSet = string.IsNullOrEmpty(translation.key) ? nickname : translation.text;
		text.text = string.Format(text.text, textToSet);
	}

	private void SetToggle(bool enable, bool playSound = true)
	{
		switch (blockType)
		{
			case BlockOptionType.Kick:
				// Kick happens only when switching on, in a room, on the master client and with
				// isOnlyHost set; switching off does nothing.
				if (NetworkManager.Instance.InRoom && NetworkManager.Instance.IsMasterClient() && isOnlyHost && enable)
				{
					NetworkManager.Instance.KickPlayerById(userId);
				}
				break;
			case BlockOptionType.Report:
				break;
			case BlockOptionType.Block:
				if (enable)
				{
					// The returned tasks are discarded, so blocking and unblocking run without
					// being awaited here.
					_ = playerReporting.InitiateBlockingDeferred(userId);
				}
				else
				{
					_ = playerReporting.UnblockUser(userId);
				}
				break;
			default:
				break;
		}

		if (playSound)
		{
			AudioManager.Instance.PlaySound("UITransition");
		}
	}

	[System.Serializable]
	public enum BlockOptionType : byte
	{
		None = 0,
		Kick = 1,
		Report = 2,
		Block = 3,
	}
}
