/*
 * Public options naming the local user whose file metadata count is requested.
 */
using System.Runtime.InteropServices;

namespace Epic.OnlineServices.PlayerDataStorage
{
	[StructLayout(LayoutKind.Sequential, Pack = 8)]
	public struct GetFileMetadataCountOptions
	{
		public ProductUserId LocalUserId { get; set; }
	}
}
