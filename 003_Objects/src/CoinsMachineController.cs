using UnityEngine;
using UnityEngine.UI;

/// <summary>The shop's coins machine: its meter fills a step for each ad watched today, up to the day's allowed ads.</summary>
public class CoinsMachineController : MonoBehaviour
{
	[SerializeField]
	private Image adsFillMeter;

	public void TriggerAdsFillMeter()
	{
		if (adsFillMeter == null)
			return;
		int allowed = Mathf.Max(1, CloudOnceServices.serverProperties.AllowedDailyAdForCoins);
		adsFillMeter.fillAmount = Mathf.Clamp01(OfflineCloudPlayerDataHandler.AdCount / (float)allowed);
	}
}
