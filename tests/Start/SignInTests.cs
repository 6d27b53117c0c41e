using Managers;
using Objects;
using Xunit;

namespace Tests.Start
{
    public class SignInTests
    {
        [Fact]
        public void TheWalletAsksTheBackendForTheGeeseLostAndKeepsTheStatusOfAFailedAnswer()
        {
            using var backend = new LocalBackend();
            var lost = GarraDorRestClient.Instance().WalletApiClient.GetGeeseLost();
            Assert.Equal("/wallet/geese-lost", backend.Answer("{\"dailyLost\":3}").path);
            Assert.True(lost.Wait(5000));
            Assert.True(lost.Result.Success);
            Assert.Equal(3, lost.Result.Body.dailyLost);

            var added = GarraDorRestClient.Instance().WalletApiClient.PostGeeseLostAdd(2);
            Assert.Contains("\"value\":2", backend.Answer("no", 400).body);
            Assert.True(added.Wait(5000));
            Assert.Equal(400, added.Result.Status);
            Assert.Equal(EApiResponse.FAILURE_BAD_REQUEST, new RequestResponse<int>(added.Result.Status, 0).Status);
        }
    }
}
