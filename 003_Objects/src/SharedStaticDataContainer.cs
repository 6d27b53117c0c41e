using UnityEngine;

/// <summary>
/// The scene's container of the game's static data shared by the menus, such as the banners collection.
/// </summary>
public class SharedStaticDataContainer : MonoBehaviour
{
	[SerializeField]
	private BannersCollection bannersCollection = new BannersCollection();

	public BannersCollection GetBannersCollection() => this.bannersCollection;
}
