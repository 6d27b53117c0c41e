using System.Collections;
using System.Threading.Tasks;
using Objects;
using UnityEngine;

namespace Handlers.LoginSceneHandlers
{
    public partial class CreateAccountPanelHandler
    {
        /// <summary>An address: something, an @, a domain with a dot.</summary>
        internal const string EMAIL_REGEX = @"^[^@\s]+@[^@\s]+\.[^@\s]+$";

        /// <summary>The Sign In button: dimmed while the email and password typed can't sign in.</summary>
        public ModularUIButtonHandler signInGameObject;

        /// <summary>
        /// Dims Sign In until the email and password each hold 6 characters, as the sign-in panel's Log In is dimmed.
        /// Should be called on all UserInput modifications, as UpdateCreateButton is.
        /// </summary>
        public void UpdateSignInButton()
        {
            signInGameObject.interactable = emailIF.text.Length >= 6 && passwordIF.text.Length >= 6;
        }

        /// <summary>
        /// Signs in with the email and password typed, then registers the signed-in user with the
        /// backend under the names typed.
        /// </summary>
        private IEnumerator SignInCoroutine()
        {
            Task<RequestState> signIn = FirebaseData.Instance.SignInWithEmailAndPasswordAsync(emailIF.text, passwordIF.text);
            yield return new WaitUntil(() => signIn.IsCompleted);

            if (!signIn.Result.isSuccess)
            {
                OnSignUpFailed(new RequestError { readableMessage = signIn.Result.message, errorType = RequestError.ErrorType.Message });
                yield break;
            }

            newUser = FirebaseManager.Instance.BRARATOFirebaseAuthManager.user;
            newUser.FirstName = firstNameIF.text;
            newUser.LastName = lastNameIF.text;
            newUser.NickName = nicknameIF.text;
            yield return CreateNewUserBRARATOCoroutine();
        }

        /// <summary>Leaves the panel for the start panel on the next frame.</summary>
        private IEnumerator CancelCoroutine()
        {
            yield return null;
            UIHelper.Instance.ClosePanels();
            UIHelper.Instance.OpenStartPanel();
        }
    }
}
