using Photon.Pun;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Handlers.LoginSceneHandlers;

public class GuestPanelHandler : MonoBehaviour
{
	public TMP_InputField roomCodeIF;

	public TMP_InputField usernameIF;

	/// <summary>
	/// Serialized Unity field; its state is what Join can read to decide whether the name is
	/// remembered.
	/// </summary>
	public Toggle rememberNameToggle;

	/// <summary>
	/// Joins the room whose code is typed as a guest, under the name typed (kept as the player's saved name when the
	/// toggle is on); with no code typed, nothing.
	/// </summary>
	public void Join()
	{
		if (string.IsNullOrWhiteSpace(roomCodeIF.text)) return;
		string username = usernameIF.text.Trim();
		if (username.Length > 0)
		{
			PhotonNetwork.NickName = username;
			if (rememberNameToggle.isOn) PlayerPrefs.SetString(global::PlayerSettings.playerPrefNameKey, username);
		}
		MenuPanelHandler.JoinRoom(roomCodeIF.text);
	}

	/// <summary>The guest gives up joining: the panel closes.</summary>
	public void Cancel()
	{
		gameObject.SetActive(false);
	}
}
