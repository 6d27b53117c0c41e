using System.Threading.Tasks;
using Objects;

namespace Managers
{
    public partial class GiftsManager
    {
        public static GiftsManager Instance => instance != null ? instance : instance = FindObjectOfType<GiftsManager>();

        private static GiftsManager instance;

        /// <summary>Sends a gift in a gift box, with a message signed with the nickname.</summary>
        public Task<RequestResponse<GiftErrorCode>> SendSuperPremiumGifts(string friendId, string giftBoxId, string giftId, string message, string nickname) =>
            SendGift(friendId, giftId, giftBoxId, nickname, message);
    }
}
