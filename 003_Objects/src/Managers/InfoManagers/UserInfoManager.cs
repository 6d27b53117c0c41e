/*
 * Fetches the user from the backend's user info endpoint and maps the reply to a
 * RequestResponse<User>. A success converts the payload to a User, and an expired token also shows
 * the session popup. No internet gets a fixed message, a bad request gets a message derived by
 * BannedScreen, and any other status passes its status and message through unchanged.
 */
using System;
using System.Reflection;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Objects;
using UnityEngine;

namespace Managers.InfoManagers
{
    public partial class UserInfoManager : MonoBehaviour
    {
        public async Task<RequestResponse<User>> GetUserInfo()
        {
            var userInfo = await BackendManager.Instance.Get<UserBackendResponse>(BackendManager.Instance.APIGateWayUrl + "/user/info");


            if (userInfo.Status == EApiResponse.FAILURE_TOKEN_EXPIRED)
            {
                // show expired session popup
                TokenExpiredPopup.Instance.Show(MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
                return new RequestResponse<User>(EApiResponse.FAILURE_TOKEN_EXPIRED, ErrorTexts.SESSION_EXPIRED);
            }

            if (userInfo.Status == EApiResponse.SUCCESS)
                return new RequestResponse<User>(EApiResponse.SUCCESS, userInfo.Object.ToUser());
            else if (userInfo.Status == EApiResponse.FAILURE_NO_INTERNET)
                return new RequestResponse<User>(EApiResponse.FAILURE_NO_INTERNET, ErrorTexts.NO_INTERNET);
            else if(userInfo.Status == EApiResponse.FAILURE_BAD_REQUEST)
            {
                // For a bad request, the backend message goes through
                // BannedScreen.GetWasTempKickedDate, and the result becomes the response message
                // with the original status.
                return new RequestResponse<User>(userInfo.Status, BannedScreen.Instance.GetWasTempKickedDate(userInfo.Message));
            }
            else
                return new RequestResponse<User>(userInfo.Status, userInfo.Message);
        }
    }
}
