using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Photon.Pun;

namespace Handlers.GameHandlers;

/// <summary>
/// The sandbox room's settings: its name, the chat server and word it uses, whether the host's
/// settings rule, and the players muted; listeners hear when the settings are sent.
/// </summary>
public partial class GameModeSetup_Sandbox
{
	public string RoomName;

	public bool UseGlobalChatServer;

	public bool UseHostsSettings;

	public bool UseModdedWord;

	public string ModdedWord;

	/// <summary>Whether each player (by unique id) is muted.</summary>
	public readonly Dictionary<int, bool> PlayerMuteDict = new Dictionary<int, bool>();

	private event Action settingsSent;

	public void AddListener(Action listener) => settingsSent += listener;

	public void ClearListener(Action listener) => settingsSent -= listener;

	public void ClearPlayerMuteDict() => PlayerMuteDict.Clear();

	/// <summary>The settings go to the room (its properties, where there is a room), then the listeners hear of them.</summary>
	public void SendSettingsToServer()
	{
		if (PhotonNetwork.InRoom)
			PhotonNetwork.CurrentRoom.SetCustomProperties(new Hashtable
			{
				{ nameof(RoomName), RoomName },
				{ nameof(UseGlobalChatServer), UseGlobalChatServer },
				{ nameof(UseModdedWord), UseModdedWord },
				{ nameof(ModdedWord), ModdedWord }
			});
		settingsSent?.Invoke();
	}
}
