using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// A banner tile's showcase and store state: the local player's showcase, the banner's price tags and
/// whether it is owned.
/// </summary>
public partial class BannerPrefabHandler
{
	/// <summary>The ids of the banners the player bought.</summary>
	public static readonly HashSet<string> cachedBoughtRewards = new HashSet<string>();

	[Header("Banner Store")]
	[SerializeField] private TMP_Text gemsPriceTag;
	[SerializeField] private GameObject gemCostObject;
	[SerializeField] private GameObject coinCostObject;

	/// <summary>The showcase the tile is compared with; none until it is set.</summary>
	public ShowcaseData showcaseData;

	private Vector3 bufferPosition;

	private bool isLocked;

	/// <summary>The id of the banner the tile offers; "-1" is the "none" entry.</summary>
	private string parsedRewardID => unlockableInfo.uniqueName;

	private void SetRewardImage()
	{
		image.sprite = unlockableInfo.sprite;
		image.enabled = image.sprite != null;
	}

	private void SelectHandlerActive(bool active)
	{
		selectedOutline.enabled = active;
	}

	/// <summary>The owned look: the unlocked overlay instead of the lock.</summary>
	private void EnableSplashOverlay(bool active)
	{
		if (unlockedObject != null) unlockedObject.SetActive(active);
		if (lockObject != null) lockObject.SetActive(!active);
	}

	private void EnablePriceTag(bool active)
	{
		if (singularBotBanner != null) singularBotBanner.SetActive(active);
	}
}
