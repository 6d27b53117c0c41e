/*
 * Fills the info panel's name fields and checks that the continue button only becomes interactable
 * once nickname, first name and last name are all set. Continuing with the test backend signed in
 * then registers the user. The stored nickname has its space removed, the user's token matches the
 * backend record, and the last notification names the user id.
 */
using Handlers.LoginSceneHandlers;
using Objects;
using Xunit;

namespace Tests.Handlers
{
    public class FillInfoPanelHandlerTests
    {
        [Fact]
        public void ContinuingWithAllNamesRegistersTheUserUnderTheNicknameWithoutSpacesAndKeepsItsToken()
        {
            var auth = FirebaseManager.Instance.BRARATOFirebaseAuthManager;
            // The auth manager's user is replaced for this test and put back in the finally block,
            // so the earlier user is restored even when an assert fails.
            User before = auth.user, user = auth.user = new User { UserID = "local-7", Email = "goose@example.org" };
            var panel = UIParts.Prefab<FillInfoPanelHandler>("Fill Info");
            panel.gameObject.SetActive(true);
            panel.nicknameIF.text = "Big Goose";
            panel.firstNameIF.text = "Honk";
            panel.UpdateContinueButton();
            Assert.False(panel.continueGameObject.interactable);
            panel.lastNameIF.text = "Goose";
            panel.UpdateContinueButton();
            Assert.True(panel.continueGameObject.interactable);

            ServicesBackend.SignIn();
            try
            {
                panel.Continue();
                // The backend's token is compared after the wait, so the user must hold exactly
                // the token the backend stored, not just any value.
                Assert.True(ServicesBackend.RunUntil(() => user.UserToken != null));
                Assert.Equal("BigGoose", GameBackend.FindUser("local-7").NickName);
                Assert.Equal(GameBackend.FindUser("local-7").Token, user.UserToken);
            }
            finally { auth.user = before; }
            Assert.Contains("local-7 has been registered successfully", NotificationSystemHandler.Instance.notifications[^1].message);
        }
    }
}
