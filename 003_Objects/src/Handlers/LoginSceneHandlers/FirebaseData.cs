using System;
using System.Threading.Tasks;
using Firebase.Auth;
using Objects;

namespace Handlers.LoginSceneHandlers
{
    /// <summary>
    /// The sign-in panel's sign-ins. Email goes through Firebase Auth; Google, Game Center and Apple
    /// need their platform's sign-in, which this device doesn't have, so they answer failed.
    /// </summary>
    public class FirebaseData
    {
        public static FirebaseData Instance { get; } = new FirebaseData();

        public async Task<RequestState> SignInWithEmailAndPasswordAsync(string email, string password)
        {
            try
            {
                AuthResult result = await FirebaseAuth.DefaultInstance.SignInWithEmailAndPasswordAsync(email, password);
                FirebaseManager.Instance.BRARATOFirebaseAuthManager.user = new User { UserID = result.User.UserId, Email = result.User.Email, VerifiedEmailStatus = result.User.IsEmailVerified };
                EasyMedia.SignedIn();
                return new RequestState { type = RequestState.Type.SUCCESS };
            }
            catch (Exception e)
            {
                return Failed(e.Message);
            }
        }

        /// <summary>param: whether the web client's sign-in is used (all but iOS devices).</summary>
        public Task<RequestState> SignInWithGoogleAsync(bool param) => Task.FromResult(Failed("Google sign-in is not available on this device."));

        public Task<RequestState> SignInWithGameCenterAsync() => Task.FromResult(Failed("Game Center is not available on this device."));

        public Task<RequestState> SignInWithAppleAsync() => Task.FromResult(Failed("Sign in with Apple is not available on this device."));

        /// <summary>
        /// Registers the user with the account backend; the player it made, or null with the reason.
        /// </summary>
        public async Task<(PlayerData.PlayerInfo, string)> GenerateGamerLinkUser(User user)
        {
            try
            {
                RequestResponse<NewUserBackendResponse> response = await FirebaseManager.Instance.BRARATOBackendManager.BRARATOBackendCreateNewUser(user);
                if (response.Data == null || !(response.Data.state == RBSMessages.SUCCESS || response.Data.state == RBSMessages.SUCCESS_USER_ALREADY_REGISTERED))
                    return (null, response.Data?.state ?? "no answer");
                user.UserToken = response.Data.token;
                return (new PlayerData.PlayerInfo { userId = user.UserID, nickname = user.NickName }, null);
            }
            catch (Exception e)
            {
                return (null, e.Message);
            }
        }

        private static RequestState Failed(string message) => new RequestState { type = RequestState.Type.FAILED, message = message };
    }
}
