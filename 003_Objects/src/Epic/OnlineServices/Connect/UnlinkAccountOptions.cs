/*
 * Caller-side options for unlinking, holding just the local user id.
 */
using System;
using System.Runtime.InteropServices;

namespace Epic.OnlineServices.Connect
{
	[Serializable]
	[StructLayout(LayoutKind.Sequential, Pack = 8)]
	public struct UnlinkAccountOptions
	{
		private ProductUserId m_LocalUserId;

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
	}
}
