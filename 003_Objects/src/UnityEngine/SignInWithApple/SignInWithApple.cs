/*
 * Unity component for Sign in with Apple whose availability check returns false. Login hands back
 * a newly constructed RequestResponse.
 */
using System.Threading.Tasks;
using Objects;

namespace UnityEngine.SignInWithApple
{
    public class SignInWithApple : MonoBehaviour
    {
        public static bool isLoggingIn = false;

        public AppleUserInfo userInfo;

        void Start()
        {
        }
        void Update()
        {
        }

        public bool CanLoginWithAppleSignIn()
        {
            return false;
        }

        /// <summary>
        /// There is no await in the body, so the returned task is already completed when the call
        /// returns.
        /// </summary>
        public async Task<RequestResponse<AppleUserInfo>> Login()
        {
            RequestResponse<AppleUserInfo> response = new RequestResponse<AppleUserInfo>();
            return response;
        }
    }
}
