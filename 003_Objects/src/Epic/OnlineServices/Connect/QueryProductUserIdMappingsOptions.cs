/*
 * Caller-side options for a mapping query: the requesting local user, a deprecated external
 * account type, and the product user ids whose mappings are wanted.
 */
using System;
using System.Runtime.InteropServices;

namespace Epic.OnlineServices.Connect
{
	[Serializable]
	[StructLayout(LayoutKind.Sequential, Pack = 8)]
	public struct QueryProductUserIdMappingsOptions
	{
		private ProductUserId m_LocalUserId;
		private ExternalAccountType m_AccountIdType_DEPRECATED;
		/// <summary>
		/// Arrays are reference types, so copies of this struct share one array with the caller.
		/// </summary>
		private ProductUserId[] m_ProductUserIds;

		public ProductUserId LocalUserId
		{
			get
			{
				return m_LocalUserId;
			}
			set
			{
				m_LocalUserId = value;
			}
		}

		public ExternalAccountType AccountIdType_DEPRECATED
		{
			get
			{
				return m_AccountIdType_DEPRECATED;
			}
			set
			{
				m_AccountIdType_DEPRECATED = value;
			}
		}

		public ProductUserId[] ProductUserIds
		{
			get
			{
				return m_ProductUserIds;
			}
			set
			{
				m_ProductUserIds = value;
			}
		}
	}
}
