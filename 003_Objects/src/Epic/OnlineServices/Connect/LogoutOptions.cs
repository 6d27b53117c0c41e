
namespace Epic.OnlineServices.Connect
{
	/// <summary>
	/// Set on LogoutOptionsInternal copies this into the layout passed to native code.
	/// </summary>
	public struct LogoutOptions
	{
        /// <summary>
        /// The Product User ID identifing the local authenticated user to invalidate.
        /// </summary>
        public ProductUserId LocalUserId { get; set; }
    }
}
