namespace Epic.OnlineServices.Connect
{
	public struct CreateDeviceIdCallbackInfo : ICallbackInfo
	{
		public Result ResultCode { get; set; }

		public object ClientData { get; set; }

		public object GetClientData()
		{
			return ClientData;
		}

		public Result? GetResultCode()
		{
			return Helper.GetResultCode(ResultCode);
		}
	}

	/// <summary>
	/// Deleting the device id takes no settings; the options carry only the API version.
	/// </summary>
	public struct DeleteDeviceIdOptions
	{
	}
}
