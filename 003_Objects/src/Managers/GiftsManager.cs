/*
 * Wraps the gifting endpoints of the API. SendGift posts a gift for a given user and maps the
 * server's integer body to GiftErrorCode. OpenGift posts an open request for an unlockable and
 * returns only the request state.
 */
using System.Threading.Tasks;
using Newtonsoft.Json;
using Objects;
using UnityEngine;

namespace Managers
{
    public partial class GiftsManager : MonoBehaviour
    {
        public async Task<RequestResponse<GiftErrorCode>> SendGift(string friendId, string unlockableId, string giftBoxType, string gifterNickname, string giftMessage)
        {
            // The recipient id and unlockable id are inserted directly into the URL path.
            var response = await ApiManager.Singleton.SendApiRequest<IntResponse>("users/" + friendId + "/give-gift", Method.POST.ToString(),
                new GiftApiRequest
                {
                    unlockableId = unlockableId,
                    gifterNickname = gifterNickname,
                    giftMessage = giftMessage,
                    giftBoxType = giftBoxType,
                });

            // The server body is read as a code: 0 becomes OK and 1 becomes ALREADY_OWN. State is
            // copied from the raw response in both cases.
            switch (response.Data.body)
            {
                case 0:
                    return new RequestResponse<GiftErrorCode>()
                    {
                        Data = GiftErrorCode.OK,
                        State = response.State,
                    };
                case 1:
                    return new RequestResponse<GiftErrorCode>()
                    {
                        Data = GiftErrorCode.ALREADY_OWN,
                        State = response.State,
                    };
                // Any other body value returns null instead of a response, so callers must handle
                // null.
                default:
                    return null;
            }
        }

        public async Task<RequestState> OpenGift(string unlockableId)
        {
            // No request body is sent, and the empty response content is discarded.
            var response = await ApiManager.Singleton.SendApiRequest<EmptyResponse>("users/gifts/" + unlockableId + "/open-gift", Method.POST.ToString());
            return response.State;
        }

        /// <summary>
        /// SendGift only ever produces OK and ALREADY_OWN. The remaining values are not assigned
        /// anywhere in this class.
        /// </summary>
        public enum GiftErrorCode
        {
            OK,
            ALREADY_OWN,
            DailyLimitReached,
            CantSendGifttoSelf,
            InsufficientBalance,
        }
    }
}
