using Handlers.LoginSceneHandlers;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The email verification panel (opened once the verification mail is sent): it covers the screen, and its
    /// Resend Mail and Check buttons (StartSettings.Verify) send the mail again and check the address.
    /// </summary>
    public static partial class FirstScene
    {
        static GameObject VerificationPanel(GameObject canvas)
        {
            VerificationPanelHandler panel = UI<VerificationPanelHandler>(canvas, "Verification Panel");
            Place(panel.gameObject, new Rect(960, 540, 1920, 1080));
            MatchScene.Button(panel.gameObject, "Resend Mail", StartSettings.VerifyButtons[0]).onClick.AddListener(panel.ResendVerificationEmail);
            MatchScene.Button(panel.gameObject, "Check", StartSettings.VerifyButtons[1]).onClick.AddListener(panel.CheckVerified);
            return MatchScene.Parts(panel).gameObject;
        }
    }
}
