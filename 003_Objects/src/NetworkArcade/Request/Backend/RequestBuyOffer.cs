using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Firebase.Functions;
using Newtonsoft.Json.Linq;
using Objects;

namespace NetworkArcade.Request.Backend
{
	/// <summary>Buys an offer through the backend (the BuyOffer cloud function).</summary>
	public static class RequestBuyOffer
	{
		/// <summary>
		/// Asks the backend to sell the offer at the cost (in its currency), with the loader's
		/// progress; a failed call, or a sale the backend refused, comes back faulted.
		/// </summary>
		public static Task<RequestResponse<BackendResponse>> Submit(string offerId, int cost, int progress) =>
			Call("BuyOffer", new Dictionary<string, object> { { "offerId", offerId }, { "cost", cost }, { "progress", progress } });

		/// <summary>Calls the shop's cloud function; its answer, successful only when the backend says so.</summary>
		internal static async Task<RequestResponse<BackendResponse>> Call(string function, Dictionary<string, object> data)
		{
			try
			{
				HttpsCallableResult result = await FirebaseFunctions.DefaultInstance.GetHttpsCallable(function).CallAsync(data);
				BackendResponse answer = result.Data == null ? null : JToken.FromObject(result.Data).ToObject<BackendResponse>();
				return new RequestResponse<BackendResponse>(answer != null && answer.isSuccess, answer);
			}
			catch (Exception exception)
			{
				return new RequestResponse<BackendResponse>
				{
					isFaulted = true,
					error = new RequestError { rawException = exception, errorType = RequestError.ErrorType.Exception }
				};
			}
		}
	}

	/// <summary>The shop's offers, with the player's balances and unlocked cosmetics (the GetOffers cloud function).</summary>
	public static class RequestOffers
	{
		public static Task<RequestResponse<BackendResponse>> Submit() => RequestBuyOffer.Call("GetOffers", new Dictionary<string, object>());
	}
}
