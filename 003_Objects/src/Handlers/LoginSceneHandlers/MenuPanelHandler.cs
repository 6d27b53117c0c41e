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

	public void JoinGame()
	{
	}

	public void JoinGameAlt()
	{
	}

	public void HostGame()
	{
	}

	public void SignOut()
	{
	}

	public void CloseApplication()
	{
		// Same call as MainUIHandler.QuitApplication, so this panel can quit on its own.
		Application.Quit();
	}
}
