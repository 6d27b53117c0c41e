/*
 * Sends a Firebase password-reset email to the typed address and reports the outcome as a
 * notification. RecoverPassword starts a coroutine that waits for the send task to finish. On
 * success the panel returns to the start panel. On failure it stays open so the address can be
 * corrected. UpdateRecoverButton enables the recover button only while the text matches the
 * create-account panel's email pattern.
 */
using System.Collections;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Firebase.Auth;
using Objects;
using TMPro;
using UnityEngine;

namespace Handlers.LoginSceneHandlers;

public class ForgotPasswordPanelHandler : MonoBehaviour
{
	public TMP_InputField emailIF;

	public ModularUIButtonHandler recoverGameObject;

	public void RecoverPassword()
	{
		StartCoroutine(SendPasswordResetCoroutine());
	}

	private System.Collections.IEnumerator SendPasswordResetCoroutine()
	{
		Task sendPasswordResetTask = FirebaseAuth.DefaultInstance.SendPasswordResetEmailAsync(emailIF.text);
		// WaitUntil checks the task once per frame, so the handlers after it run inside the
		// coroutine on Unity's main thread.
		yield return new WaitUntil(() => sendPasswordResetTask.IsCompleted);

		if (sendPasswordResetTask.Exception != null)
		{
			// Only the first inner exception is reported, and its message is shown to the player
			// unchanged.
			System.Exception exception = sendPasswordResetTask.Exception.InnerExceptions[0];
			OnRecoverPasswordFailed(new RequestError { rawException = exception, readableMessage = exception.Message, errorType = RequestError.ErrorType.Exception });
		}
		else
		{
			OnRecoverPasswordSuccess();
		}
	}

	private void OnRecoverPasswordSuccess()
	{
		Notification newNotification = new Notification();
		newNotification.message = "A password reset email has been sent to " + emailIF.text;
		newNotification.messageType = TypeOfNotification.Success;

		NotificationSystemHandler.Instance.CreateNotification(newNotification);
		Cancel();
	}

	private void OnRecoverPasswordFailed(RequestError exception)
	{
		Notification newNotification = new Notification();
		newNotification.message = exception.readableMessage;
		newNotification.messageType = TypeOfNotification.Error;

		NotificationSystemHandler.Instance.CreateNotification(newNotification);
	}

	public void Cancel()
	{
		UIHelper.Instance.ClosePanels();
		UIHelper.Instance.OpenStartPanel();
	}

	public void UpdateRecoverButton()
	{
		recoverGameObject.interactable = Regex.IsMatch(emailIF.text, CreateAccountPanelHandler.EMAIL_REGEX);
	}
}
