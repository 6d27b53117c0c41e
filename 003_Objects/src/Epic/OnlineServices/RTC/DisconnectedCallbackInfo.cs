/*
 * Carries the managed form of a room-disconnect notification: result code, client data, local user
 * and room name. DisconnectedCallbackInfoInternal.Get fills it from unmanaged pointers, and
 * readers use the properties or the ICallbackInfo accessors.
 */
namespace Epic.OnlineServices.RTC
{
	public struct DisconnectedCallbackInfo : ICallbackInfo
	{
		private Result m_ResultCode;

		private object m_ClientData;

		private ProductUserId m_LocalUserId;

		private Utf8String m_RoomName;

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

		public object GetClientData()
		{
			return ClientData;
		}

		/// <summary>
		/// Always yields a value, since the stored code is a non-nullable Result.
		/// </summary>
		public Result? GetResultCode()
		{
			return ResultCode;
		}
	}
}
