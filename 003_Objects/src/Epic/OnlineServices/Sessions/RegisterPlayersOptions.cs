/*
 * Managed input for registering players: the session name as a Utf8String at offset 0 and the
 * array of player ids to register at offset 8.
 */
using System.Runtime.InteropServices;

namespace Epic.OnlineServices.Sessions
{
	[StructLayout(LayoutKind.Explicit, Pack = 8)]
	public struct RegisterPlayersOptions
	{
		[FieldOffset(0)]
		private Utf8String m_SessionName;

		[FieldOffset(8)]
		private ProductUserId[] m_PlayersToRegister;

		public Utf8String SessionName
		{
			get
			{
				return m_SessionName;
			}

			set
			{
				m_SessionName = value;
			}
		}

		public ProductUserId[] PlayersToRegister
		{
			get
			{
				return m_PlayersToRegister;
			}

			set
			{
				m_PlayersToRegister = value;
			}
		}
	}
}
