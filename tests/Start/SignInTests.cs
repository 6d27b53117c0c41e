using Firebase.Auth;
using Handlers.LoginSceneHandlers;
using Managers;
using Objects;
using PlayFab;
using UnityEngine;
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

        [Fact]
        public void TheSocialAccountSignsInToPlayFabUnderItsId()
        {
            SocialWrapper.Account_.UserId.Value = "local-player";
            var handler = new GameObject("playfab").AddComponent<PlayFabHandler>();
            try
            {
                handler.PlayFabLogin();
                Assert.True(PlayFabClientAPI.IsClientLoggedIn());
                Assert.Equal(PlayFabClientAPI.LoggedInPlayFabId, handler.playFabId);
            }
            finally
            {
                PlayFabClientAPI.ForgetAllCredentials();
                Object.DestroyImmediate(handler.gameObject);
            }
        }

        [Fact]
        public void AnEmailSignsInItsAccountAndAWrongPasswordIsRefused()
        {
            FirebaseAuth.DefaultInstance.CreateUserWithEmailAndPasswordAsync("goose@example.org", "honk-honk");
            var signIn = FirebaseData.Instance.SignInWithEmailAndPasswordAsync("goose@example.org", "honk-honk");
            Assert.True(signIn.Wait(5000));
            Assert.True(signIn.Result.isSuccess);
            Assert.Equal("goose@example.org", FirebaseManager.Instance.BRARATOFirebaseAuthManager.user.Email);

            var wrong = FirebaseData.Instance.SignInWithEmailAndPasswordAsync("goose@example.org", "quack");
            Assert.True(wrong.Wait(5000));
            Assert.Equal(RequestState.Type.FAILED, wrong.Result.type);
            Assert.False(string.IsNullOrEmpty(wrong.Result.message));
            FirebaseAuth.DefaultInstance.SignOut();
        }
    }
}
