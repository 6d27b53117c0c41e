/*
 * Caller-facing options naming the local account and the target account.
 */
namespace Epic.OnlineServices.UI
{
    public struct ShowReportPlayerOptions
    {
        public EpicAccountId LocalUserId { get; set; }

        public EpicAccountId TargetUserId { get; set; }
    }
}
