using System.Linq;
using Handlers.LoginSceneHandlers;
using Host;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using Xunit;
using static Tests.HostRun;

namespace Tests.ShopAndSettings
{
    /// <summary>The email sign-up's verification from the start, by a player's clicks and keys.</summary>
    public class VerificationTests
    {
        /// <summary>A click on the place, and a tenth of a second for what it opens.</summary>
        static void Click(Rect place)
        {
            HostRun.Click(place);
            Frames.Wait(0.1f);
        }

        static int Notified(string message) => NotificationSystemHandler.Instance.notifications.Count(n => n.message == message);

        [Fact]
        public void ASignedUpPlayerIsRegisteredGetsTheMailAndChecksTheAddressVerifiedOnTheVerificationPanel()
        {
            var before = FirebaseManager.Instance.BRARATOFirebaseAuthManager.user;
            var links = new System.Collections.Generic.List<string>();
            Application.LogCallback mail = (message, _, _) => { if (message.Contains("oobCode=")) links.Add(message.Substring(message.IndexOf("http"))); };
            Application.logMessageReceived += mail;
            try
            {
                HostRun.StartToTheMenu();
                UIHelper ui = UIHelper.Instance;
                Frames.Wait(61f); // the rooms list's first minute of refreshes (they take the focus off a field)
                Click(StartSettings.LoginPlaces["Create Account"]);
                Click(StartSettings.LoginPlaces["Email"]);
                Type("swan@lake.org");
                Click(StartSettings.LoginPlaces["Password"]);
                Type("honkhonk");
                Click(StartSettings.LoginPlaces["Repeat Password"]);
                Type("honkhonk");
                Click(StartSettings.LoginPlaces["Create"]);
                Assert.True(HostRun.RunUntil(() => Notified("Your account has been created. Please verify your email before signing in.") == 1, 60));

                // Sign In registers the user on the backend's users route; the mail goes, and the verification panel opens.
                Click(StartSettings.LoginPlaces["Create Sign In"]);
                Assert.True(ServicesBackend.RunUntil(() => ui.verificationPanel.activeSelf)); // the backend answers over HTTP
                string userId = FirebaseManager.Instance.BRARATOFirebaseAuthManager.user.UserID;
                Assert.Equal("swan@lake.org", GameBackend.FindUser(userId).Email);
                Assert.Equal(1, Notified("Your user has been added in our system. Please verify your email before signing in."));
                // A second click on Sign In falls on the verification panel, which covers it: nothing is registered again.
                Click(StartSettings.LoginPlaces["Create Sign In"]);
                Assert.Equal(1, Notified("Your user has been added in our system. Please verify your email before signing in."));

                TextMeshProUGUI text = ui.verificationPanel.GetComponentsInChildren<TextMeshProUGUI>(true).First(t => t.name == "verificationText");
                Click(StartSettings.VerifyButtons[0]);
                Assert.True(HostRun.RunUntil(() => text.text.StartsWith("!!Mail gönderildi!!"), 60));
                // Pressed again within the minute's cooldown that the mail started, Resend Mail sends none.
                Click(StartSettings.VerifyButtons[0]);
                Assert.Equal(2, links.Count);
                // Checked before the mail's link is followed, the address is not verified.
                Click(StartSettings.VerifyButtons[1]);
                Assert.True(HostRun.RunUntil(() => text.text.StartsWith("Hesabınız doğrulanmadı"), 60));
                // The link of the last mail sent (logged: there is no mail service) followed, Check logs the player in,
                // on to the login's target scene.
                Assert.Equal(2, links.Count);
                using (var client = new System.Net.Http.HttpClient())
                    Assert.True(client.GetAsync(links[^1]).Result.IsSuccessStatusCode);
                Click(StartSettings.VerifyButtons[1]);
                Assert.True(HostRun.RunUntil(() => SceneManager.GetActiveScene().name == EasyFirebase.targetScene, 60));
                Assert.True(FirebaseManager.Instance.BRARATOFirebaseAuthManager.user.VerifiedEmailStatus);
            }
            finally
            {
                Application.logMessageReceived -= mail;
                FirebaseManager.Instance.BRARATOFirebaseAuthManager.user = before;
                Firebase.Auth.FirebaseAuth.DefaultInstance.SignOut();
                HostRun.LeaveTheRoom();
            }
        }
    }
}
