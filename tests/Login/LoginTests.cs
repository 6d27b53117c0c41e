using Firebase.Auth;
using Handlers.LoginSceneHandlers;
using Host;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using Xunit;
using static Tests.HostRun;

namespace Tests.Login
{
    /// <summary>The login panels from the start, as the host builds them, driven by a player's clicks and keys.</summary>
    public class LoginTests
    {
        /// <summary>A click on the login place, and a tenth of a second for what it opens.</summary>
        static void Click(string place)
        {
            HostRun.Click(StartSettings.LoginPlaces[place]);
            Frames.Wait(0.1f);
        }

        static string LastNotification => NotificationSystemHandler.Instance.notifications.Count == 0 ? null : NotificationSystemHandler.Instance.notifications[^1].message;

        [Fact]
        public void APlayerCreatesAnAccountIsRefusedAWrongPasswordAndAsksForAPasswordResetMail()
        {
            string startScene = SceneManager.GetActiveScene().name;
            var before = FirebaseManager.Instance.BRARATOFirebaseAuthManager.user;
            try
            {
                HostRun.StartToTheMenu();
                UIHelper ui = UIHelper.Instance;
                Assert.True(ui.startPanel.activeInHierarchy);
                // The menu's rooms list refreshes for its first minute, selecting its Create Room button each time
                // (which takes the focus off a field): the player types once it is over.
                Frames.Wait(61f);

                // Create account: the Create and Sign In buttons stay dimmed while the fields are empty.
                Click("Create Account");
                Assert.True(ui.createAccountPanel.activeInHierarchy);
                int notified = NotificationSystemHandler.Instance.notifications.Count;
                Click("Create");
                Click("Create Sign In");
                Assert.Equal(notified, NotificationSystemHandler.Instance.notifications.Count);
                Click("Email");
                Type("goose@pond.org");
                Click("Password");
                Type("honkhonk");
                // Nobody has registered the address yet: its sign-in is refused.
                Click("Create Sign In");
                Assert.True(HostRun.RunUntil(() => LastNotification == "There is no user record corresponding to this identifier.", 60));
                Click("Repeat Password");
                Type("honkhonk");
                Click("Create");
                Assert.True(HostRun.RunUntil(() => LastNotification == "Your account has been created. Please verify your email before signing in.", 60));
                // Pressed twice: the address has its account now.
                Click("Create");
                Assert.True(HostRun.RunUntil(() => LastNotification == "The email address is already in use by another account.", 60));
                Click("Cancel");
                Assert.False(ui.createAccountPanel.activeSelf);
                // A restart once the accounts are kept (the sign-in service made again): the account is still there.
                System.Threading.Thread.Sleep(System.TimeSpan.FromSeconds(4 * LocalServer.KeepDelay));
                typeof(FirebaseAuth).GetProperty(nameof(FirebaseAuth.DefaultInstance)).SetValue(null, new FirebaseAuth());

                // Sign in: the panel slides in; a wrong password is refused.
                Click("Sign In");
                Frames.Wait(1.2f);
                Click("Sign In Email");
                Type("goose@pond.org");
                Click("Sign In Password");
                Type("honkgeese");
                Click("Log In");
                Assert.True(HostRun.RunUntil(() => ShownMessagePanelNotify.LastMessage == "Sign in failed, The password is invalid.", 60));

                // Forgot password: dimmed while the address is empty, then the mail goes to the account's address.
                Click("Forgot Password");
                Assert.True(ui.forgotPasswordPanel.activeInHierarchy);
                notified = NotificationSystemHandler.Instance.notifications.Count;
                Click("Recover");
                Assert.Equal(notified, NotificationSystemHandler.Instance.notifications.Count);
                Click("Email");
                Type("goose@pond.org");
                Click("Recover");
                Assert.True(HostRun.RunUntil(() => LastNotification == "A password reset email has been sent to goose@pond.org", 60));
                Assert.False(ui.forgotPasswordPanel.activeSelf);
            }
            finally
            {
                FirebaseAuth.DefaultInstance.SignOut();
                FirebaseManager.Instance.BRARATOFirebaseAuthManager.user = before;
                HostRun.Leave(startScene);
            }
        }

        [Fact]
        public void APasswordResetNeedsAWholeAddressAndTellsWhenNoAccountHasIt()
        {
            var panel = UIParts.Prefab<ForgotPasswordPanelHandler>("Forgot Password");
            panel.gameObject.SetActive(true);
            try
            {
                panel.emailIF.text = "gander@pond";
                panel.UpdateRecoverButton();
                Assert.False(panel.recoverGameObject.interactable);

                panel.emailIF.text = "gander@pond.org";
                panel.UpdateRecoverButton();
                Assert.True(panel.recoverGameObject.interactable);
                panel.RecoverPassword();
                Assert.True(HostRun.RunUntil(() => LastNotification == "There is no user record corresponding to this identifier.", 60));
                Assert.True(panel.gameObject.activeSelf);
            }
            finally
            {
                UnityEngine.Object.DestroyImmediate(panel.gameObject);
            }
        }
    }
}
