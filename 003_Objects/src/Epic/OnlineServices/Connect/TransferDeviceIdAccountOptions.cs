/*
 * Caller-side options for a device-id account transfer, naming three product user ids: the primary
 * local user, the local device user and the id to preserve.
 */
using System;
using System.Runtime.InteropServices;

namespace Epic.OnlineServices.Connect
{
	[Serializable]
	[StructLayout(LayoutKind.Sequential, Pack = 8)]
	public struct TransferDeviceIdAccountOptions
	{
		private ProductUserId m_PrimaryLocalUserId;
		private ProductUserId m_LocalDeviceUserId;
		/// <summary>
		/// These are plain references with no checks; nothing here requires the three ids to
		/// differ.
		/// </summary>
		private ProductUserId m_ProductUserIdToPreserve;

		public ProductUserId PrimaryLocalUserId
		{
			get
			{
				return m_PrimaryLocalUserId;
			}
			set
			{
				m_PrimaryLocalUserId = value;
			}
		}

		public ProductUserId LocalDeviceUserId
		{
			get
			{
				return m_LocalDeviceUserId;
			}
			set
			{
				m_LocalDeviceUserId = value;
			}
		}

		public ProductUserId ProductUserIdToPreserve
		{
			get
			{
				return m_ProductUserIdToPreserve;
			}
			set
			{
				m_ProductUserIdToPreserve = value;
			}
		}
	}
}
