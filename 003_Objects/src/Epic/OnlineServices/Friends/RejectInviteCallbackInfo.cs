/*
 * Holds the outcome of a reject-invite request as plain managed fields: the result code, the
 * caller's client data, and the local and target account ids, each behind a get/set property.
 */
namespace Epic.OnlineServices.Friends
{
	public struct RejectInviteCallbackInfo : ICallbackInfo
	{
		private Result _ResultCode;

		private object _ClientData;

		private EpicAccountId _LocalUserId;

		private EpicAccountId _TargetUserId;

		public Result ResultCode
		{
			readonly get
			{
				return _ResultCode;
			}
			set
			{
				_ResultCode = value;
			}
		}

		public object ClientData
		{
			readonly get
			{
				return _ClientData;
			}
			set
			{
				_ClientData = value;
			}
		}

		public EpicAccountId LocalUserId
		{
			readonly get
			{
				return _LocalUserId;
			}
			set
			{
				_LocalUserId = value;
			}
		}

		public EpicAccountId TargetUserId
		{
			readonly get
			{
				return _TargetUserId;
			}
			set
			{
				_TargetUserId = value;
			}
		}

		/// <summary>
		/// Returns the same field as ClientData, for callers that only see ICallbackInfo.
		/// </summary>
		public object GetClientData()
		{
			return _ClientData;
		}

		/// <summary>
		/// Wraps ResultCode in a nullable, so this struct always reports a result through
		/// ICallbackInfo and never null.
		/// </summary>
		public Result? GetResultCode()
		{
			return ResultCode;
		}
	}
}
