using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The serialized values of gifting a friend: the gift boxes' rules, the gifts on offer with their prices in
    /// gold (the backend's PAX), and the places of the gifting panel's parts and of the friend row's gift button.
    /// </summary>
    public static partial class StartSettings
    {
        /// <summary>The gift box's picture (its name is the box sent with a gift), the boxes' names, their prices (each box's
        /// index multiplies a gift's price) and the gifts a day (as the backend's catalog has it).</summary>
        public const string GiftBoxId = "Golden Box";
        public static readonly string[] GiftBoxNames = { "Plain Box", "Golden Box", "Royal Box" };
        public static readonly int[] GiftBoxPrices = { 0, 1, 2 };
        public const int GiftsPerDay = 3;

        /// <summary>The gifts on offer (the backend's unlockables) and their prices.</summary>
        public static readonly (string gift, long price)[] GiftPrices = { ("SpringHat", 50), ("VikingHelm", 80) };

        /// <summary>
        /// The gifting panel's rows (laid out from their left, spacing apart): the boxes (the template at 435, the boxes of
        /// the rules at 635, 835 and 1035, y 800) and the gifts (at 460 and 710, y 560); the gift's message field; its Send button.
        /// </summary>
        public static readonly Dictionary<string, Rect> GiftingPlaces = new()
        {
            ["Boxes"] = new Rect(960, 800, 1200, 100),
            ["Gifts"] = new Rect(960, 560, 1200, 100),
            ["Message"] = new Rect(960, 400, 800, 80),
            ["Send"] = new Rect(960, 250, 300, 80),
        };
        public static readonly Vector2 GiftBoxSize = new Vector2(150, 100), GiftSize = new Vector2(200, 100);
        public const float GiftingSpacing = 50;

        /// <summary>The friend row's gift button, under its invite button.</summary>
        public static readonly Rect FriendRowGiftButton = new Rect(1550, 740, 90, 50);

        /// <summary>
        /// Another machine's player who turns to the local player at the start: HOST_FRIEND names it (none when unset).
        /// Signed in on the stand-ins under that name, it asks the local player to be friends and gives it the unlockable
        /// HOST_FRIEND_GIFT names (no gift when unset), as its game would.
        /// </summary>
        public static void FriendOfAnotherMachine(string backendUrl)
        {
            if (System.Environment.GetEnvironmentVariable("HOST_FRIEND") is not { Length: > 0 } name) return;
            using var http = new System.Net.Http.HttpClient();
            string token = (string)Newtonsoft.Json.Linq.JObject.Parse(http.GetStringAsync(backendUrl + "signin?id=" + System.Uri.EscapeDataString(name)).Result)["token"];
            http.DefaultRequestHeaders.Add("Authorization", "Bearer " + token);
            string me = GameBackend.SignIn(SystemInfo.deviceUniqueIdentifier, true, out _).Id;
            void Post(string url, object body) => http.PostAsync(url, new System.Net.Http.StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(body), System.Text.Encoding.UTF8, "application/json")).Result.EnsureSuccessStatusCode();
            Post(System.Environment.GetEnvironmentVariable("GGD_SERVICES_URL") + "addFriend", new { friendId = me });
            if (System.Environment.GetEnvironmentVariable("HOST_FRIEND_GIFT") is { Length: > 0 } gift)
                Post(backendUrl + "users/" + me + "/give-gift", new { unlockableId = gift, giftBoxType = GiftBoxId, gifterNickname = name, giftMessage = "Happy honking!" });
        }
    }
}
