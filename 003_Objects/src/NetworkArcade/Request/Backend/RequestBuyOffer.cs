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
		public static async Task<RequestResponse<BackendResponse>> Submit(string offerId, int cost, int progress)
		{
			try
			{
				HttpsCallableResult result = await FirebaseFunctions.DefaultInstance.GetHttpsCallable("BuyOffer")
					.CallAsync(new Dictionary<string, object> { { "offerId", offerId }, { "cost", cost }, { "progress", progress } });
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
}
