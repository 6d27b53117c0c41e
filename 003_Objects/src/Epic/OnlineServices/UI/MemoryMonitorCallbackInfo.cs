namespace Epic.OnlineServices.UI
{
	using System;

	public struct MemoryMonitorCallbackInfo : ICallbackInfo
	{
		/// <summary>
		/// Contextual information carried through the operation
		/// </summary>
		public object ClientData { get; set; }

		/// <summary>
		/// A pointer to the generated native memory monitor report
		/// </summary>
		public IntPtr SystemMemoryMonitorReport { get; set; }

		public object GetClientData()
		{
			return ClientData;
		}

		/// <summary>
		/// Always null because the native info has no result field, only client data and the
		/// report.
		/// </summary>
		public Result? GetResultCode()
		{
			return null;
		}
	}
}
