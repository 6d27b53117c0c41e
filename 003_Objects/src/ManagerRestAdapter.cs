using System;
using System.Threading.Tasks;
using Handlers;
using Newtonsoft.Json;
using Objects;
using UnityEngine.Networking;

/// <summary>
/// Sends a request to the game's backend (the verification handler's address) and reads the answer as
/// JSON. The state is SUCCESS with the answer, PERMISSION when the request needs a signed-in player and
/// none is, and ERROR when the backend can't be reached or answers with something else.
/// </summary>
public static class ManagerRestAdapter
{
	public static async Task<RequestResponse<T>> ProcessRequest<T>(RequestData request)
	{
		var response = new RequestResponse<T>();
		if (request.requiresAuth && !VerificationHandler.I.isSignedIn)
		{
			response.isFaulted = true;
			response.requestState = RequestState.PERMISSION;
			return response;
		}
		try
		{
			string text = request.method == UnityWebRequest.kHttpVerbPOST
				? await VerificationHandler.I.Post(request.endpoint, JsonConvert.SerializeObject(request.body))
				: await VerificationHandler.I.Get(request.endpoint);
			response.dataAsText = text;
			response.data = JsonConvert.DeserializeObject<T>(text);
			response.requestState = RequestState.SUCCESS;
		}
		catch (Exception e)
		{
			LoggingManager.Log(request.endpoint + " failed: " + e.Message, LogContext.General, UnityEngine.LogType.Warning);
			response.isFaulted = true;
			response.requestState = RequestState.ERROR;
		}
		return response;
	}
}
