/*
 * Managed result of a file query, carrying the result code, the caller's client data and the local
 * user. ICallbackInfo reads these through the two getters.
 */
using System.Runtime.InteropServices;

namespace Epic.OnlineServices.PlayerDataStorage
{
	[StructLayout(LayoutKind.Sequential, Pack = 8)]
	public struct QueryFileCallbackInfo : ICallbackInfo
	{
		public Result ResultCode { get; set; }

		public object ClientData { get; set; }

		public ProductUserId LocalUserId { get; set; }

		public object GetClientData()
		{
			return ClientData;
		}

		/// <summary>
		/// The code is wrapped as a nullable, so the value returned is never null.
		/// </summary>
		public Result? GetResultCode()
		{
			return ResultCode;
		}
	}
}
