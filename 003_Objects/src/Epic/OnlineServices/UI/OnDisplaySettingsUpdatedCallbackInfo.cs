namespace Epic.OnlineServices.UI
{
	public struct OnDisplaySettingsUpdatedCallbackInfo : ICallbackInfo
	{
		/// <summary>
		/// Contextual information carried through the operation
		/// </summary>
		public object ClientData { get; set; }

		/// <summary>
		/// True when social overlay is visible, false when social overlay is hidden
		/// </summary>
		public bool IsVisible { get; set; }

		/// <summary>
		/// Is the overlay's exclusive input currently enabled
		/// </summary>
		public bool IsExclusiveInput { get; set; }

		public object GetClientData()
		{
			return ClientData;
		}

		/// <summary>
		/// Null because these are state-change notifications with no result code; read IsVisible
		/// and IsExclusiveInput instead.
		/// </summary>
		public Result? GetResultCode()
		{
			return null;
		}
	}
}
