using Managers;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Tests.Managers
{
    public class GiftsManagerTests
    {
        [Fact]
        public void AGiftGoesToTheFriendAndTheBackendsCodeSaysItIsAlreadyOwned()
        {
            using var backend = new LocalBackend();
            var gifts = new GameObject("gifts").AddComponent<GiftsManager>();
            try
            {
                var sent = gifts.SendGift("friend-7", "hat_crown", "golden", "Goose", "for you");

                var (path, body) = backend.Answer("{\"isSuccess\":true,\"body\":1}");
                Assert.Equal("/users/friend-7/give-gift", path);
                Assert.Equal("hat_crown", (string)JObject.Parse(body)["unlockableId"]);
                Assert.True(sent.Wait(5000));
                Assert.Equal(GiftsManager.GiftErrorCode.ALREADY_OWN, sent.Result.Data);
                Assert.True(sent.Result.Success);
            }
            finally
            {
                Object.DestroyImmediate(gifts.gameObject);
            }
        }
    }
}
