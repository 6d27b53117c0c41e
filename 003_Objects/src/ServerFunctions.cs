using System.Collections.Generic;
using System.Threading.Tasks;
using Objects;
using UnityEngine.Networking;

/// <summary>The backend's experience calls: the player's properties, the catch-up, and the player's bucket.</summary>
public static class ServerFunctions
{
    /// <summary>The signed-in player's id.</summary>
    public static string userId => UserManager.CurrentUser.Uid;

    /// <summary>The player's experience properties (their wallets by name).</summary>
    public static Task<RequestResponse<Dictionary<string, UserWallet>>> GetXP() =>
        ManagerRestAdapter.ProcessRequest<Dictionary<string, UserWallet>>(new RequestData
        {
            endpoint = "experience/properties",
            method = UnityWebRequest.kHttpVerbGET,
            requiresAuth = true
        });

    /// <summary>The experience the player has to catch up on.</summary>
    public static Task<RequestResponse<ExperienceCatchUpResponse>> GetStateCatchUp() =>
        ManagerRestAdapter.ProcessRequest<ExperienceCatchUpResponse>(new RequestData
        {
            endpoint = "experience/catch-up",
            method = UnityWebRequest.kHttpVerbGET,
            requiresAuth = true
        });

    /// <summary>Stores the value under the key in the player's bucket; the answer is the catch-up as it stands then.</summary>
    public static Task<RequestResponse<ExperienceCatchUpResponse>> PostBucketItem(string playerId, string key, object value) =>
        ManagerRestAdapter.ProcessRequest<ExperienceCatchUpResponse>(new RequestData
        {
            endpoint = "bucket/" + playerId,
            method = UnityWebRequest.kHttpVerbPOST,
            requiresAuth = true,
            body = new Dictionary<string, object> { [key] = value }
        });

    /// <summary>The answer of a finished call; a call that threw or was cancelled answers as failed.</summary>
    public static RequestResponse<ExperienceCatchUpResponse> OnRequestResponse(Task<RequestResponse<ExperienceCatchUpResponse>> task) =>
        task.IsFaulted || task.IsCanceled ? new RequestResponse<ExperienceCatchUpResponse> { isFaulted = true } : task.Result;
}
