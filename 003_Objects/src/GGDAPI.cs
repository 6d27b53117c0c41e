using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Objects;

/// <summary>The game's backend calls made after a cloud sign-in.</summary>
public class GGDAPI : Singleton<GGDAPI>
{
    /// <summary>The account state reached by the last log-in.</summary>
    public AccountState State { get; private set; }

    /// <summary>
    /// Logs the signed-in cloud user into the game's account slot: an existing account's user info is kept
    /// (in UserInfoJsonHolder and the user info file); a missing one fails with onFailed.
    /// </summary>
    public void FirebaseUIDLogIn(RequestResponse<UserExistBackendResponse> response, Action<RequestError> onFailed, AccountState state, int slot)
    {
        var user = GameServices.FirebaseAuthNoonan().CurrentUser;
        if (response == null || !response.isSuccess || response.Data?.body == null || !response.Data.body.Exists || user == null)
        {
            onFailed?.Invoke(new RequestError());
            return;
        }

        UserInfoJsonHolder.USER_INFO = new Dictionary<string, string>
        {
            ["PID"] = user.UserId,
            ["ACCOUNT_ID"] = user.UserId,
            ["ACCOUNT_TYPE"] = ((int)LOGIN_TYPE.FIREBASE).ToString(),
            ["SLOT"] = slot.ToString()
        };
        File.WriteAllText(UserInfoPath.USER_INFO, JsonConvert.SerializeObject(UserInfoJsonHolder.USER_INFO));
        State = state;
    }
}
