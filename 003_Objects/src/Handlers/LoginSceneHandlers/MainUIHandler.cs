/*
 * Holds an email-verification flag and a static Instance field, and can quit the application.
 */
using UnityEngine;

namespace Handlers.LoginSceneHandlers;

public class MainUIHandler : MonoBehaviour
{
	public static MainUIHandler Instance;

	public bool forceEmailVerification;

	public void Awake()
	{
	}

	public void QuitApplication()
	{
		Application.Quit();
	}
}
