/*
 * Carries the result of a request to block or unblock a participant in a room: result code,
 * caller-supplied client data, local user, room name, target participant and the blocked flag.
 * Values go in through the property setters and come back out through the readonly getters or the
 * two ICallbackInfo methods.
 */
namespace Epic.OnlineServices.RTC
{
	public struct BlockParticipantCallbackInfo : ICallbackInfo
	{
		private Result m_ResultCode;

		private object m_ClientData;

		private ProductUserId m_LocalUserId;

		private Utf8String m_RoomName;

		private ProductUserId m_ParticipantId;

		private bool m_Blocked;

		public Result ResultCode
		{
			// Marked readonly so that reading it on a readonly instance needs no defensive copy of
			// the struct.
			readonly get
			{
				return this.m_ResultCode;
			}
			set
			{
				this.m_ResultCode = value;
			}
		}

		public object ClientData
		{
			readonly get
			{
				return this.m_ClientData;
			}
			set
			{
				this.m_ClientData = value;
			}
		}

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

		public object GetClientData()
		{
			return ClientData;
		}

		/// <summary>
		/// Wraps the stored code in a nullable; because the field is a plain Result, this never
		/// returns null.
		/// </summary>
		public Result? GetResultCode()
		{
			return ResultCode;
		}
	}
}
