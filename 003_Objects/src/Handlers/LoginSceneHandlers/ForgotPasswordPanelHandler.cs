using System.Collections;
using Objects;
using TMPro;
using UnityEngine;

namespace Handlers.LoginSceneHandlers;

public class ForgotPasswordPanelHandler : MonoBehaviour
{
	public TMP_InputField emailIF;

	/// <summary>
	/// Serialized Unity field, so it can be wired to the button object in the Inspector.
	/// </summary>
	public ModularUIButtonHandler recoverGameObject;

	public void RecoverPassword()
	{
	}

	/// <summary>
	/// Coroutine signature, so any waits between steps happen across frames without blocking the
	/// UI.
	/// </summary>
	private System.Collections.IEnumerator SendPasswordResetCoroutine()
	{
		return null;
	}

	private void OnRecoverPasswordSuccess()
	{
	}

	private void OnRecoverPasswordFailed(RequestError exception)
	{
	}

	public void Cancel()
	{
	}

	public void UpdateRecoverButton()
	{
	}
}
