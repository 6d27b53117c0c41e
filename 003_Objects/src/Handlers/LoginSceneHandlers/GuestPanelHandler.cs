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

	public void Join()
	{
	}

	public void Cancel()
	{
	}
}
