using System.Runtime.InteropServices;

namespace Epic.OnlineServices.Connect
{
	/// <summary>
	/// Data containing the result of a logout request.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct LogoutCallbackInfo : ICallbackInfo
	{
        /// <summary>
        /// The result code for the operation. <see cref="Result.Success"/> is returned for a successful logout.
        /// Otherwise, one of the error codes is returned. See eos_common.h
        /// </summary>
        public Result ResultCode { get; set; }
		/// <summary>
		/// Client-specified data passed into the function.
		/// </summary>
		public object ClientData { get; set; }
		/// <summary>
		/// The local user that logged out.
		/// </summary>
		public ProductUserId LocalUserId { get; set; }

		/// <summary>
		/// Client-specified data passed into the function.
		/// </summary>
		public object GetClientData()
		{
			// Mirrors the ClientData property, and returns the same stored object.
			return ClientData;
		}

		/// <summary>
		/// The result code for the operation. <see cref="Result.Success"/> is returned for a successful logout.
		/// Otherwise, one of the error codes is returned. See eos_common.h	
		/// </summary>
		public Result? GetResultCode()
		{
            // ResultCode is a non-nullable property, so this nullable return is never null;
            // callers may still null-check it.
            return ResultCode;
        }
	}
}
