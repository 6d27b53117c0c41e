/*
 * OpenGift turns the chooser's selection into a gift key and starts C_OpenGift. C_OpenGift sets
 * openingGift and disables the button, waits for the backend task, and on success stamps
 * giftOpenedAt on the local gift. It then clears the flag and rebuilds the available gifts.
 */
using System;
using System.Collections;
using System.Linq;
using System.Threading.Tasks;
using Managers;
using Objects;
using UnityEngine;

namespace Handlers.MenuSceneHandlers;

/// <summary>The panel's open button: the gift chosen is opened on the backend (once at a time), then the chooser holds the others.</summary>
public partial class OpeningGiftPanelHandler
{
	public void OpenGift()
	{
		if (openingGift || gifts == null || gifts.Count == 0)
			return;
		// The selection is clamped to a valid key index: with 3 gifts, a selection of 5 opens the
		// key at index 2.
		StartCoroutine(C_OpenGift(gifts.Keys.ElementAt(Mathf.Clamp(giftSelector.Selection, 0, gifts.Count - 1))));
	}

	private IEnumerator C_OpenGift(string unlockableId)
	{
		openingGift = true;
		openGiftButton.SetInteractable(false);
		Task<RequestState> task = MainManager.I.giftsManager.OpenGift(unlockableId);
		// Polls the task once a frame, so reading Result afterwards doesn't block the main thread.
		yield return new WaitUntil(() => task.IsCompleted);
		Gift gift = gifts[unlockableId];
		if (task.Result.isFaulted)
			Debug.LogWarning($"[Gifts] The gift {unlockableId} could not be opened: {task.Result.error?.readableMessage}");
		else
		{
			gift.giftOpenedAt = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
			Debug.Log($"[Gifts] {gift.giftFrom} gave {unlockableId}: \"{gift.giftMessage}\"");
		}
		openingGift = false;
		InitializeAvailableGifts();
	}
}
