/*
 * Carries the local and target account ids for a reject-invite request.
 * RejectInviteOptionsInternal.Set reads both properties to build its pointer fields.
 */
namespace Epic.OnlineServices.Friends
{
	public struct RejectInviteOptions
	{
		private EpicAccountId _LocalUserId;

		private EpicAccountId _TargetUserId;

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
	}
}
