/*
 * Builds a RequestDelete on a bare object, wiring its panels, texts, buttons and input field
 * through private fields. It then runs account deletion against the Firebase auth instance and the
 * game backend. A signed-in player's request opens a confirmation panel and proceeds only once the
 * input reads delete, in any case. A signed-out request deletes the device's guest account at
 * once. Each test signs out in its finally block because the auth instance is shared.
 */
using Firebase.Auth;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class RequestDeleteTests
    {
        /// <summary>
        /// Hands back, through out parameters, the parts the tests read or press; the instructions
        /// text, button labels and cancel button are wired but not returned.
        /// </summary>
        private static RequestDelete DeleteAccountPanel(out GameObject loading, out GameObject confirmPanel, out TextMeshProUGUI title, out TextMeshProUGUI content, out Button confirm, out TMP_InputField input)
        {
            var go = new GameObject("delete account");
            var request = go.AddComponent<RequestDelete>();
            // Every part is a child made with a RectTransform before its component is added, as UI
            // components expect.
            T Part<T>(string name) where T : Component { var part = new GameObject(name, typeof(RectTransform)); part.transform.SetParent(go.transform); return part.AddComponent<T>(); }
            loading = Part<RectTransform>("loading").gameObject;
            confirmPanel = Part<RectTransform>("confirm panel").gameObject;
            title = Part<TextMeshProUGUI>("title");
            content = Part<TextMeshProUGUI>("content");
            confirm = Part<Button>("confirm");
            input = Part<TMP_InputField>("delete input");
            Set(request, "loadingPanel", loading);
            Set(request, "confirmDeletePanel", confirmPanel);
            Set(request, "panelTitle", title);
            Set(request, "panelContent", content);
            Set(request, "panelConfirmInstructions", Part<TextMeshProUGUI>("instructions"));
            Set(request, "panelButton1Text", UIParts.ModularButton("confirm label"));
            Set(request, "panelButton1", confirm);
            Set(request, "panelButton2Text", UIParts.ModularButton("cancel label"));
            Set(request, "panelButton2", Part<Button>("cancel"));
            Set(request, "deleteInput", input);
            return request;
        }

        [Fact]
        public void ASignedInPlayerMustTypeDeleteToDeleteTheAccountAndAGuestsRequestDeletesTheDevicesOwn()
        {
            // The creation task must already be complete when it returns, so the account exists
            // before the panel opens without any awaiting.
            Assert.True(FirebaseAuth.DefaultInstance.CreateUserWithEmailAndPasswordAsync("leaving@example.org", "honk-honk").IsCompletedSuccessfully);
            var request = DeleteAccountPanel(out var loading, out var confirmPanel, out var title, out var content, out var confirm, out var input);
            confirmPanel.SetActive(false);
            try
            {
                request.RequestDeletion();
                Assert.True(confirmPanel.activeSelf);
                Assert.Equal(TraductionKeysUI.DELETE_ACCOUNT_PANEL_TITLE, title.text);

                // The input is one letter short of the word, so the request is refused and the
                // content text carries the error instead.
                input.text = "DELET";
                confirm.onClick.Invoke();
                Assert.StartsWith("Delete confirmation text is incorrect", content.text);

                // This test reopens the confirmation before retrying; the other test shows the
                // confirm button also works without reopening.
                request.RequestDeletion();
                // Lowercase here and uppercase in the other test both succeed, so the typed word
                // is matched regardless of case.
                input.text = "delete";
                confirm.onClick.Invoke();
                // Deletion finishes asynchronously, so the test pumps the services until the
                // success title appears.
                Assert.True(ServicesBackend.RunUntil(() => title.text == TraductionKeysUI.DELETE_ACCOUNT_PANEL_SUCCESS_TITLE));
                Assert.Null(FirebaseAuth.DefaultInstance.CurrentUser);
                // Signing up again with the same email succeeds only because the first account is
                // gone.
                Assert.True(FirebaseAuth.DefaultInstance.CreateUserWithEmailAndPasswordAsync("leaving@example.org", "a new password").IsCompletedSuccessfully);
                FirebaseAuth.DefaultInstance.SignOut();

                // Signed out, the request is the guest's (this device's player): its account on the backend goes.
                GameBackend.SignIn(SystemInfo.deviceUniqueIdentifier, true, out _);
                request.RequestDeletion();
                // The guest path shows no confirmation, so the test waits for the loading panel to
                // hide instead.
                Assert.True(ServicesBackend.RunUntil(() => !loading.activeSelf));
                Assert.Equal(TraductionKeysUI.DELETE_ACCOUNT_PANEL_SUCCESS_TITLE, title.text);
                // The later SignIn call with false returns null, which is how the test checks that
                // the guest account is gone.
                Assert.Null(GameBackend.SignIn(SystemInfo.deviceUniqueIdentifier, false, out _));
            }
            finally { FirebaseAuth.DefaultInstance.SignOut(); }
        }

        [Fact]
        public void AfterAWrongWordTheConfirmButtonStillDeletesOnceDeleteIsTyped()
        {
            Assert.True(FirebaseAuth.DefaultInstance.CreateUserWithEmailAndPasswordAsync("retrying@example.org", "honk-honk").IsCompletedSuccessfully);
            var request = DeleteAccountPanel(out _, out _, out var title, out _, out var confirm, out var input);
            try
            {
                request.RequestDeletion();
                input.text = "DELET";
                confirm.onClick.Invoke();
                input.text = "DELETE";
                confirm.onClick.Invoke();
                // Only the second, correctly typed confirmation can have produced the success
                // title.
                Assert.True(ServicesBackend.RunUntil(() => title.text == TraductionKeysUI.DELETE_ACCOUNT_PANEL_SUCCESS_TITLE));
                Assert.Null(FirebaseAuth.DefaultInstance.CurrentUser);
            }
            finally { FirebaseAuth.DefaultInstance.SignOut(); }
        }
    }
}
