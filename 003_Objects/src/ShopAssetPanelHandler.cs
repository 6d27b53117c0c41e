using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A tile of the shop's unlockables grid: clicking it opens its menu of the shop.
/// </summary>
public class ShopAssetPanelHandler : MonoBehaviour
{
	[SerializeField]
	private GameObject menu;

	/// <summary>Opens the tile's menu once the frame's UI is built, as a click would.</summary>
	public IEnumerator OnClickActionCoroutine()
	{
		yield return null;
		if (this.menu != null)
		{
			this.menu.SetActive(true);
		}
		this.GetComponent<Button>()?.onClick.Invoke();
	}
}
