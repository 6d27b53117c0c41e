using UnityEngine;

/// <summary>
/// The wild card's drop-down of choices on a seat's frame.
/// </summary>
public class WildCardOptions : MonoBehaviour
{
	/// <summary>Hands the controller's navigation to the drop-down's choices while the seat trades.</summary>
	public void GamepadNavWithTrade(CardGame game)
	{
		SpriteButton[] choices = this.GetComponentsInChildren<SpriteButton>();
		GamepadNavHelper helper = game.GetComponentInChildren<GamepadNavHelper>();
		if (helper != null)
		{
			helper.SetupNavigation(new System.Collections.Generic.List<SpriteButton[]> { choices });
		}
	}
}
