using System;
using System.Collections;
using System.Threading.Tasks;
using Objects;
using UnityEngine;

/// <summary>
/// The friend panel's backend calls, each run as a coroutine that ends when the call is answered:
/// refreshing the unlock token for friends, the player's session, and a friend's invite or join
/// request. Without a services client every call ends at once as failed.
/// </summary>
public static class APICaller
{
    /// <summary>Refreshes the unlock token for the payload's friends; the new token is kept in the status.</summary>
    public static IEnumerator RefreshUnlockToken(RefreshUnlocksPayload payload)
    {
        GameBootstrap.status.isLocked = true;
        Task<RequestResponse<RefreshUnlocksPayload>> call = ServicesManager.client != null
            ? ServicesManager.client.RefreshUnlockToken(payload)
            : Task.FromResult(new RequestResponse<RefreshUnlocksPayload> { requestState = RequestState.ERROR });
        yield return new WaitUntil(() => call.IsCompleted);
        if (call.Result.requestState == RequestState.SUCCESS && call.Result.body != null)
            GameBootstrap.status.token = call.Result.body.unlockToken;
        GameBootstrap.status.isLocked = false;
    }

    /// <summary>Fetches the player's session and hands it (null on failure) to the callback.</summary>
    public static IEnumerator GetSession(Action<string> callback)
    {
        Task<RequestResponse<string>> call = ServicesManager.client != null
            ? ServicesManager.client.GetSession()
            : Task.FromResult(new RequestResponse<string> { requestState = RequestState.ERROR });
        yield return new WaitUntil(() => call.IsCompleted);
        callback?.Invoke(call.Result.requestState == RequestState.SUCCESS ? call.Result.body : null);
    }

    /// <summary>Invites the friend (UnlockController.FriendId) to the player's game; the callback runs once answered.</summary>
    public static IEnumerator FriendredInvite(Action callback) => FriendCall("friendInvite", callback);

    /// <summary>Asks to join the friend's (UnlockController.FriendId) game; the callback runs once answered.</summary>
    public static IEnumerator FriendredRequest(Action callback) => FriendCall("friendJoinRequest", callback);

    private static IEnumerator FriendCall(string operation, Action callback)
    {
        Task<RequestResponse<EmptyResponse>> call = ServicesManager.client != null
            ? ServicesManager.client.FriendCall(operation, UnlockController.FriendId)
            : Task.FromResult(new RequestResponse<EmptyResponse> { requestState = RequestState.ERROR });
        yield return new WaitUntil(() => call.IsCompleted);
        callback?.Invoke();
    }
}
