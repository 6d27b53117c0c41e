using System;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;

/// <summary>
/// The options menu of another player (report, unmute), opened for the entity it was asked for.
/// </summary>
public class PlayerSettingsButtonController : MonoBehaviour
{
	/// <summary>The player the menu is for and what its buttons do.</summary>
	public class PlayerSettingsButtonData
	{
		public readonly PlayableEntity player;
		public readonly Action onReport;
		public readonly Action onUnmute;
		public readonly bool canReport;
		public readonly Sprite icon;

		public PlayerSettingsButtonData(PlayableEntity player, Action onReport, Action onUnmute, bool canReport, Sprite icon)
		{
			this.player = player;
			this.onReport = onReport;
			this.onUnmute = onUnmute;
			this.canReport = canReport;
			this.icon = icon;
		}
	}

	public static PlayerSettingsButtonController Instance => StaticInstanceHandler<PlayerSettingsButtonController>.Instance;

	/// <summary>The entity the menu is open for; null while closed.</summary>
	public PlayableEntity OpenedFor { get; private set; }

	public PlayerSettingsButtonData Data { get; private set; }

	public bool IsOpen => OpenedFor != null;

	public void Open(PlayableEntity entity)
	{
		OpenedFor = entity;
		gameObject.SetActive(true);
	}

	public void Open(PlayerSettingsButtonData data)
	{
		Data = data;
		Open(data.player);
	}

	public void Report() => Data?.onReport?.Invoke();

	public void Unmute() => Data?.onUnmute?.Invoke();
}
