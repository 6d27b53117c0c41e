/*
 * Public result of a device ID deletion, exposing the client data and result code through the
 * ICallbackInfo getters.
 */
namespace Epic.OnlineServices.Connect
{
	public struct DeleteDeviceIdCallbackInfo : ICallbackInfo
	{
		public object ClientData { get; set; }

		public Result ResultCode { get; set; }

		public object GetClientData()
		{
			return ClientData;
		}

		public System.Nullable<Result> GetResultCode()
		{
			return ResultCode;
		}
	}
}
