/*
 * Managed result of registering players with a session: result code, caller client data, and two
 * player id arrays, the registered players and the sanctioned players, at offsets 0, 8, 16 and 24.
 */
using System.Runtime.InteropServices;

namespace Epic.OnlineServices.Sessions
{
	[StructLayout(LayoutKind.Explicit, Pack = 8)]
	public struct RegisterPlayersCallbackInfo : ICallbackInfo
	{
		[FieldOffset(0)]
		private Result m_ResultCode;

		[FieldOffset(8)]
		private object m_ClientData;

		[FieldOffset(16)]
		private ProductUserId[] m_RegisteredPlayers;

		[FieldOffset(24)]
		private ProductUserId[] m_SanctionedPlayers;

		public Result ResultCode
		{
			get
			{
				return m_ResultCode;
			}

			set
			{
				m_ResultCode = value;
			}
		}

		public object ClientData
		{
			get
			{
				return m_ClientData;
			}

			set
			{
				m_ClientData = value;
			}
		}

		public ProductUserId[] RegisteredPlayers
		{
			get
			{
				return m_RegisteredPlayers;
			}

			set
			{
				m_RegisteredPlayers = value;
			}
		}

		public ProductUserId[] SanctionedPlayers
		{
			get
			{
				return m_SanctionedPlayers;
			}

			set
			{
				m_SanctionedPlayers = value;
			}
		}

		public object GetClientData()
		{
			return m_ClientData;
		}

		/// <summary>
		/// Returns null when the code is Success so callers can treat a non-null value as the
		/// failure code; any other code is returned as is.
		/// </summary>
		public Result? GetResultCode()
		{
			if (m_ResultCode == Result.Success)
			{
				return null;
			}
			return m_ResultCode;
		}
	}
}
