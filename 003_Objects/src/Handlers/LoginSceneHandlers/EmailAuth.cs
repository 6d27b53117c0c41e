using System.Threading.Tasks;
using Objects;
using UnityEngine.SceneManagement;

namespace Handlers.LoginSceneHandlers
{
    /// <summary>
    /// The verification panel's side of the email sign-in: sends the verification mail again, asks
    /// whether the address is verified, and logs the verified player in (on to the target scene).
    /// </summary>
    public static class EmailAuth
    {
        public static Task<RequestState> ResendVerificationEmail() => FirebaseManager.Instance.BRARATOFirebaseAuthManager.SendEmailVerification();

        public static async Task<bool> CheckVerified()
        {
            RequestResponse<bool> verified = await FirebaseManager.Instance.BRARATOFirebaseAuthManager.CheckCurrentUserIsVerifiedCloud();
            if (FirebaseManager.Instance.BRARATOFirebaseAuthManager.user != null)
                FirebaseManager.Instance.BRARATOFirebaseAuthManager.user.VerifiedEmailStatus = verified.Data;
            return verified.Data;
        }

        public static void LogIn()
        {
            if (!string.IsNullOrEmpty(EasyFirebase.targetScene)) SceneManager.LoadScene(EasyFirebase.targetScene);
        }
    }
}
