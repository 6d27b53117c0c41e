/*
 * Carries the result of a join-room request: result code, client data, local user, room name and
 * the room's options. The properties are plain get/set pairs over private fields, and their
 * readonly getters avoid defensive copies on readonly instances.
 */
namespace Epic.OnlineServices.RTC
{
	public struct JoinRoomCallbackInfo : ICallbackInfo
	{
		private Result m_ResultCode;

		private object m_ClientData;

		private ProductUserId m_LocalUserId;

		private Utf8String m_RoomName;

		private Option[] m_RoomOptions;

		public Result ResultCode
		{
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

		/// <summary>
		/// Copying this struct copies only the array reference, so every copy shares the same
		/// Option elements.
		/// </summary>
		public Option[] RoomOptions
		{
			readonly get
			{
				return this.m_RoomOptions;
			}
			set
			{
				this.m_RoomOptions = value;
			}
		}

		public object GetClientData()
		{
			return ClientData;
		}

		public Result? GetResultCode()
		{
			return ResultCode;
		}
	}
}
