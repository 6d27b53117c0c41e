using Handlers.MenuSceneHandlers;
using TMPro;
using UnityEngine;

namespace Handlers.LoginSceneHandlers;

public class MenuPanelHandler : MonoBehaviour
{
	public TMP_InputField roomCodeIF;

	/// <summary>
	/// Text label read by JoinGameAlt, separate from the input field.
	/// </summary>
	public TextMeshProUGUI roomCodeIFalt;

	/// <summary>Joins the room whose code is typed (the room's name, as the match's HUD shows and copies it).</summary>
	public void JoinGame()
	{
		JoinRoom(roomCodeIF.text);
	}

	/// <summary>Joins the room whose code the label shows.</summary>
	public void JoinGameAlt()
	{
		JoinRoom(roomCodeIFalt.text);
	}

	/// <summary>Hosts a game: a room on the map and in the mode the menu set.</summary>
	public void HostGame()
	{
		MenuSceneHandler.Instance.CreateRoom(false);
	}

	public void SignOut()
	{
		MenuSceneHandler.Instance.SignOut();
	}

	public void CloseApplication()
	{
		// Same call as MainUIHandler.QuitApplication, so this panel can quit on its own.
		Application.Quit();
	}

	/// <summary>
	/// Joins the room of the code as the menu joins a public game (no code typed: nothing); a code no room has fails
	/// to join, and the player stays on the menu.
	/// </summary>
	internal static void JoinRoom(string code)
	{
		code = code?.Trim();
		if (string.IsNullOrEmpty(code)) return;
		PhotonNetworkController.Instance.JoinPublicGame(code);
	}
}
