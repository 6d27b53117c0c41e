namespace Epic.OnlineServices
{
	/// <summary>
	/// Result of a call to the SDK; callback infos carry it as ResultCode, and GetResultCode turns
	/// Success into null.
	/// </summary>
	public enum Result
	{
		Success = 0,
		NoConnection = 1,
		/// <summary>A login found no user for the credentials; its continuance token can create one.</summary>
		InvalidUser = 3
	}
}
