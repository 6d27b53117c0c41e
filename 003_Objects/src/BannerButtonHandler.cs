using Objects;
using UnityEngine;

/// <summary>
/// The button of a carousel slot: it holds the banner the slot shows.
/// </summary>
public class BannerButtonHandler : MonoBehaviour
{
	public Banner banner;

	public void Init(Banner _banner)
	{
		this.banner = _banner;
	}
}
