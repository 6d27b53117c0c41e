using System.Runtime.InteropServices;

namespace Epic.OnlineServices.Connect
{
	/// <summary>
	/// Structure containing mapping information for externally authenticated accounts.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct QueryExternalAccountMappingsOptions
	{
		/// <summary>
		/// Local user making the call to query the mapping information.
		/// </summary>
		public ProductUserId LocalUserId { get; set; }
		/// <summary>
		/// Type used by the platform that owns the external user information.		
		/// </summary>
		public ExternalAccountType AccountIdType { get; set; }
		/// <summary>
		/// Array of each platforms account IDs.
		/// </summary>
		public Utf8String[] ExternalAccountIds { get; set; }
	}
}
