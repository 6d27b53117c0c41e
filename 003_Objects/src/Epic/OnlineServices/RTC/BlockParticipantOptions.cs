/*
 * Holds the inputs for a block or unblock request: the acting local user, the room, the target
 * participant and whether to block. It is a plain mutable struct, so each assigned copy keeps its
 * own field values.
 */
namespace Epic.OnlineServices.RTC
{
	public struct BlockParticipantOptions
	{
		private ProductUserId m_LocalUserId;

		private Utf8String m_RoomName;

		private ProductUserId m_ParticipantId;

		private bool m_Blocked;

		public ProductUserId LocalUserId
		{
			readonly get
			{
				return this.m_LocalUserId;
			}
			set
			{
				this.m_LocalUserId = value;
			}
		}

		public Utf8String RoomName
		{
			readonly get
			{
				return this.m_RoomName;
			}
			set
			{
				this.m_RoomName = value;
			}
		}

		public ProductUserId ParticipantId
		{
			readonly get
			{
				return this.m_ParticipantId;
			}
			set
			{
				this.m_ParticipantId = value;
			}
		}

		public bool Blocked
		{
			readonly get
			{
				return this.m_Blocked;
			}
			set
			{
				this.m_Blocked = value;
			}
		}
	}
}
