namespace Epic.OnlineServices.Connect
{
	/// <summary>
	/// <para>Output parameters for the <see cref="Epic.OnlineServices.Connect.ConnectInterface.CreateUser" /> function.</para>
	/// </summary>
	public struct CreateUserCallbackInfo : ICallbackInfo
	{
		/// <summary>Contextual information from when this request was started</summary>
		public object ClientData { get; set; }

		/// <summary>
		/// <para>Do not call anything in the SDK from inside this callback.</para>
		/// </summary>
		/// <returns>
		/// <para><see cref="Epic.OnlineServices.Result.Success" /> if the operation succeeded.</para>
		/// </returns>
		public Result ResultCode { get; set; }

		/// <summary>
		/// <para>The local UserId created for the specified <see cref="Epic.OnlineServices.Connect.CreateUserOptions.ContinuanceToken" />.</para>
		/// <remarks>This can also be retrieved using <see cref="Epic.OnlineServices.Connect.ConnectInterface.GetProductUserId" /> with the <see cref="Epic.OnlineServices.Connect.GetProductUserIdOptions.LocalUserId" /> set to null (CachedLastLoggedInAccount) after the callback returns.</remarks>
		/// </summary>
		public ProductUserId LocalUserId { get; set; }

		/// <summary>
		/// ICallbackInfo accessor, so generic callback code can read the request's context object
		/// without knowing this type.
		/// </summary>
		public object GetClientData()
		{
			return ClientData;
		}

		/// <summary>
		/// Nullable so callers can tell an absent result code apart from a real Result value.
		/// </summary>
		public System.Nullable<Result> GetResultCode()
		{
			return ResultCode;
		}
	}
}
