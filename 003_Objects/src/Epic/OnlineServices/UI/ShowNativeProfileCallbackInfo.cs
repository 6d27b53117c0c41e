/*
 * Managed data handed to a show-native-profile callback: result code, caller data and both account
 * ids, with the ICallbackInfo getters exposing the first two.
 */
namespace Epic.OnlineServices.UI
{
    public struct ShowNativeProfileCallbackInfo : ICallbackInfo
    {
        public Result ResultCode { get; set; }

        public object ClientData { get; set; }

        public EpicAccountId LocalUserId { get; set; }

        public EpicAccountId TargetUserId { get; set; }

        public object GetClientData()
        {
            return ClientData;
        }

        /// <summary>
        /// Wraps the stored code in a nullable, which here is never null.
        /// </summary>
        public Result? GetResultCode()
        {
            return ResultCode;
        }
    }
}
