using UnityEngine;

/// <summary>The in-game UI: the other players' options menu, and the volume at its maximum.</summary>
public class GameClientUI : MonoBehaviour
{
	public static GameClientUI Instance => StaticInstanceHandler<GameClientUI>.Instance;

	public readonly GameClientUIVolume AtMaxVolume = new GameClientUIVolume();

	public void ShowPlayerSettingsOptions(PlayerSettingsButtonController.PlayerSettingsButtonData data)
	{
		PlayerSettingsButtonController.Instance.Open(data);
	}
}
