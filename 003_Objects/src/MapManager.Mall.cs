using System;
using System.Collections.Generic;
using Managers;
using Managers.GameManagers;
using UnityEngine;

public abstract partial class MapManager
{
	/// <summary>A chat channel: its name, the messages posted on it (sender and text), and the event of a new one.</summary>
	public class ChatChannel
	{
		public readonly string Name;
		public readonly List<(string sender, string message)> Messages = new List<(string, string)>();

		public event Action<string, string> OnMessage;

		public ChatChannel(string name) => Name = name;

		public void SendMessage(string sender, string message)
		{
			Messages.Add((sender, message));
			OnMessage?.Invoke(sender, message);
		}
	}

	private ChatChannel chatChannelAssistant;

	/// <summary>The channel the map's assistant talks to the players on.</summary>
	public ChatChannel ChatChannelAssistant => chatChannelAssistant ??= new ChatChannel("Assistant");

	/// <summary>The map being played and the mode played on it.</summary>
	public MapData MapData => new MapData { Map = CurrentMap, Gamemode = GameManager.GameMode };

	/// <summary>The mall's stores show the package last received.</summary>
	public void UpdateMallStores()
	{
		MallPackage package = ApplicationManager.Instance.MallPackage;
		MallDataHandler handler = FindObjectOfType<MallDataHandler>();
		if (package != null && handler != null)
			handler.RefreshMallPackage(new object[] { package.MallTitleData, package.MallPlayerData });
	}
}
