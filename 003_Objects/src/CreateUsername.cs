using TMPro;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The account panels: signing in and creating a user, the error shown on them, and the event
/// raised when the account's name was updated by the backend.
/// </summary>
public class CreateUsername : Singleton<CreateUsername>
{
    public TMP_Text errorStatus;
    public GameObject loginPanel;
    public GameObject createUserPanel;
    public UnityEvent UpdatedByGameSparks = new UnityEvent();
}
