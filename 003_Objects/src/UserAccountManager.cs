using System.Collections;
using System.Threading.Tasks;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;

/// <summary>
/// Signs the player's account in and out of PlayFab (under this device's id), and keeps the
/// menu in step when it signs in or out by itself.
/// </summary>
public class UserAccountManager : Singleton<UserAccountManager>
{
    /// <summary>A sign-in under way: done once PlayFab has answered; Data is its result (null on failure).</summary>
    public class LoginOperation : CustomYieldInstruction
    {
        public bool Done;
        public LoginResult Data;
        public string Error;

        public override bool keepWaiting => !Done;
    }

    public bool ListeningToAutomaticSignIn { get; private set; }

    public void ListenToAutomaticSignInSignOut() => ListeningToAutomaticSignIn = true;

    public LoginOperation Login()
    {
        var operation = new LoginOperation();
        PlayFabClientAPI.LoginWithCustomID(new LoginWithCustomIDRequest { CustomId = SystemInfo.deviceUniqueIdentifier, CreateAccount = false },
            result => { operation.Data = result; operation.Done = true; },
            error => { operation.Error = error.ErrorMessage; operation.Done = true; });
        return operation;
    }

    /// <summary>Registers the signed-in account with PlayFab's manager (its token and privacy check).</summary>
    public IEnumerator Register()
    {
        bool registered = false;
        PlayFabManager.Instance.TryRegisterUser(() => registered = true);
        yield return new WaitUntil(() => registered);
        PlayFabManager.Instance.OnUserLogin();
    }

    public Task LogOut()
    {
        PlayFabManager.Instance.OnUserLogout();
        return Task.CompletedTask;
    }
}
