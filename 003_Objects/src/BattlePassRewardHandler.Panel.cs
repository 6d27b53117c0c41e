using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// The reward card as the panel fills it: its label, the reward it shows (whether its item is
/// equipped, and whether it is of the pass shown), and the reward cached.
/// </summary>
public partial class BattlePassRewardHandler
{
	/// <summary>The object of the card's label (a text with an outline).</summary>
	public GameObject labelObj;

	public bool IsEquipped { get; private set; }

	public bool IsOfCurrentPass { get; private set; }

	public void SetLabel(string label)
	{
		TMP_Text text = labelObj != null ? labelObj.GetComponent<TMP_Text>() : null;
		if (text != null)
			text.text = label;
	}

	/// <summary>The card shows the reward of the HUD's pass, at the reward's step.</summary>
	public void SetData(KeyValuePair<string, FlightPassReward> reward, bool equipped, bool isCurrentPass)
	{
		IsEquipped = equipped;
		IsOfCurrentPass = isCurrentPass;
		SetReward(reward, HUDManager.Instance.GetPlayerBattlePass(), reward.Value.Step);
	}

	public KeyValuePair<string, FlightPassReward>? GetRewardInfo() => CachedReward;
}
