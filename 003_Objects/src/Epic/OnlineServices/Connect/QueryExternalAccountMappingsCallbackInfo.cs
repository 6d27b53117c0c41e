using System.Runtime.InteropServices;

namespace Epic.OnlineServices.Connect
{
	/// <summary>
	/// Data containing the result of a query request.
	/// See <see cref="ConnectInterface.QueryExternalAccountMappings"/> and <see cref="OnQueryExternalAccountMappingsCallback"/>.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct QueryExternalAccountMappingsCallbackInfo : ICallbackInfo
	{
        /// <summary>
        /// The result code for the operation. <see cref="Result.Success"/> is returned for a succceeded query result.
        /// Otherwise, one of the error codes is returned. See eos_common.h
        /// </summary>
        public Result ResultCode { get; set; }
		/// <summary>
		/// Client-specified data passed into the function.
		/// </summary>
		public object ClientData { get; set; }
		/// <summary>
		/// The local user that requested the query.	
		/// </summary>
		public ProductUserId LocalUserId { get; set; }

		/// <summary>
		/// Client-specified data passed into the function.
		/// </summary>
		public object GetClientData()
		{
			// Mirrors the ClientData property and returns the same stored object, so both reads
			// always agree.
			return ClientData;
		}

		/// <summary>
		/// The result code for the operation. <see cref="Result.Success"/> is returned for a succceeded query result.
		/// Otherwise, one of the error codes is returned. See eos_common.h	
		/// </summary>
		public Result? GetResultCode()
		{
            // ResultCode is a non-nullable property, so this never returns null even though the
            // return type allows it; a failed query shows up as a code other than Success.
            return ResultCode;
        }
	}
}
