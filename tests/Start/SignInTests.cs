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
