/*
 * Drives the sign-in panel against the default Firebase auth instance, creating the account first
 * so both a failing and a succeeding sign-in are possible. With the short password the button
 * stays disabled and a sign-in reports failure; with the matching password the button is enabled
 * and success is reported. The finally block signs out and puts back the auth manager's saved
 * user, so later tests see the same auth state.
 */
using Firebase.Auth;
using Handlers.LoginSceneHandlers;
using Objects;
using Xunit;

namespace Tests.Handlers
{
    public class SignInPanelHandlerTests
    {
        [Fact]
        public void SignInIsOfferedForAFullEmailAndPasswordAndTellsWhetherTheAccountAcceptedIt()
        {
            Assert.True(FirebaseAuth.DefaultInstance.CreateUserWithEmailAndPasswordAsync("panel@example.org", "honk-honk").IsCompletedSuccessfully);
            var before = FirebaseManager.Instance.BRARATOFirebaseAuthManager.user;
            var panel = UIParts.Prefab<SignInPanelHandler>("Sign In");
            panel.gameObject.SetActive(true);
            try
            {
                panel.emailIF.text = "panel@example.org";
                panel.passwordIF.text = "honk";
                panel.UpdateButton();
                Assert.False(panel.signInGameObject.interactable);

                // SignIn is called directly even though the button is disabled, so the failure
                // message path runs whatever the button state.
                panel.SignIn();
                Assert.True(ServicesBackend.RunUntil(() => ShownMessagePanelNotify.LastMessage.StartsWith("Sign in failed, ")));

                panel.passwordIF.text = "honk-honk";
                panel.UpdateButton();
                Assert.True(panel.signInGameObject.interactable);
                panel.SignIn();
                Assert.True(ServicesBackend.RunUntil(() => ShownMessagePanelNotify.LastMessage.StartsWith("Sign in successful!")));
            }
            finally
            {
                FirebaseAuth.DefaultInstance.SignOut();
                FirebaseManager.Instance.BRARATOFirebaseAuthManager.user = before;
            }
        }
    }
}
