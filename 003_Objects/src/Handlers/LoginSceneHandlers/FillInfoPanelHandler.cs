/*
 * After a sign-in, collects the profile details the account still needs and registers the user
 * with the backend. The first time the panel is enabled, it subscribes to the sign-in event. Each
 * sign-in then fetches the stored nickname and places it in the nickname field. Continue strips
 * spaces from the nickname, stores it on the signed-in user and sends that user to the backend.
 * The reply's state chooses between a success notification and an error notification.
 * UpdateContinueButton is the gate in front of Continue and only checks that all three name fields
 * are not empty.
 */
using UnityEngine;
using TMPro;
using Objects;
using System.Collections;
using Photon.Pun;
using System.Threading.Tasks;
using UnityEngine.UI;

namespace Handlers.LoginSceneHandlers
{
    public class FillInfoPanelHandler : MonoBehaviour
    {
        //components
        public TMP_InputField nicknameIF;
        public TMP_InputField firstNameIF;
        public TMP_InputField lastNameIF;
        public ModularUIButtonHandler continueGameObject;


        /// <summary>
        /// Whether OnUserSignsIn listens to the sign-in yet (it is added once, on the first enable).
        /// </summary>
        private bool AddedSigninAction = false;

        /// <summary>
        /// The flag ensures the handler is added only once, however often the panel is enabled.
        /// Without it, every enable would add another subscription, and each sign-in would fetch
        /// the nickname once per subscription.
        /// </summary>
        private void OnEnable()
        {
            if (AddedSigninAction) return;
            EasyMedia.OnSignInSuccessful += OnUserSignsIn;
            AddedSigninAction = true;
        }

        private void OnDestroy()
        {
            // Unsubscribes only if OnEnable subscribed, so the event does not keep calling into a
            // destroyed component.
            if (AddedSigninAction) EasyMedia.OnSignInSuccessful -= OnUserSignsIn;
        }

        /// <summary>
        /// Method which updates the Continue button
        /// Should be called on all UserInput modifications
        /// UnityEvents should be added on UnityEditor
        /// </summary>
        public void UpdateContinueButton()
        {
            bool allConditionsMatched = false;

            // Any non-empty text passes, including a single space. For example, nickname "Ann",
            // first name "A" and an empty last name leave the button disabled.
            allConditionsMatched = nicknameIF.text.Length > 0 && firstNameIF.text.Length > 0 && lastNameIF.text.Length > 0;

            if (allConditionsMatched)
            {
                continueGameObject.interactable = true;
            }
            else
            {
                continueGameObject.interactable = false;
            }
        }

        private void OnUserSignsIn()
        {
            //get user info
            StartCoroutine(OnUserSignsInCoroutine());                
        }

        private IEnumerator OnUserSignsInCoroutine()
        {
            //get user
            Task<RequestResponse<string>> BRARATOBackendGetUserNickNameTask =
                FirebaseManager.Instance.BRARATOBackendManager.BRARATOBackendGetUserNickname(FirebaseManager.Instance.BRARATOFirebaseAuthManager.user);
            // The lookup uses the user currently held by the auth manager, so a sign-in must have
            // populated it first.
            yield return new WaitUntil(() => BRARATOBackendGetUserNickNameTask.IsCompleted == true);

            if (BRARATOBackendGetUserNickNameTask.Exception != null)
            {
                // Passes the AggregateException's own Message, not an inner RequestError's
                // message, to OnGetUserInfoFailed, which compares it with backend message
                // constants.
                OnGetUserInfoFailed(BRARATOBackendGetUserNickNameTask.Exception.Message);
            }
            else
            {
                    // A completed lookup with null data is handled as a failure with an empty
                    // message, which matches neither backend code.
                    if(BRARATOBackendGetUserNickNameTask.Result.Data != null)
                    {
                        OnGetUserInfoSuccess(BRARATOBackendGetUserNickNameTask.Result.Data);
                    }
                     else
                    {
                    OnGetUserInfoFailed(string.Empty);
                    }
                }             
         }


        private void OnGetUserInfoSuccess(string data)
        {
            // SetTextWithoutNotify fills the field without raising its change events, so handlers
            // wired to those events, such as UpdateContinueButton, do not run from this fill.
            nicknameIF.SetTextWithoutNotify(data);            
        }

        private void OnGetUserInfoFailed(string message)
        {                        
            if (message.Equals(RBSMessages.BE_USER_NOT_FOUND))
            {
                
            }
            else if (message.Equals(RBSMessages.BE_USER_PROPERTY_NICKNAME_NOT_SET))
            {                
            }
        }

        /// <summary>
        /// Called from the UI Canvas
        /// </summary>
        public void Continue()
        {
            // Removes every space character, but not tabs or other whitespace; for example, "Big
            // Al " becomes "BigAl".
            string nickname = nicknameIF.text.Replace(" ", "");
            
            //save nickname
            FirebaseManager.Instance.BRARATOFirebaseAuthManager.user.NickName = nickname;

            // Passes the same user object the nickname was just written to, so the backend
            // receives the new nickname, and the token stored below lands on that shared object.
            StartCoroutine(CreateNewUserCoroutine(FirebaseManager.Instance.BRARATOFirebaseAuthManager.user));

        }

        private IEnumerator CreateNewUserCoroutine(User newUser)
        {
            Task<RequestResponse<NewUserBackendResponse>> BRARATOBackendCreateNewUserTask =
                FirebaseManager.Instance.BRARATOBackendManager.BRARATOBackendCreateNewUser(newUser);

            yield return new WaitUntil(() => BRARATOBackendCreateNewUserTask.IsCompleted);

            if (BRARATOBackendCreateNewUserTask.Exception != null)
            {
                // As in the fetch above, only the first inner exception is used, here cast to
                // RequestError for its readable message.
                OnSignUpFailed(BRARATOBackendCreateNewUserTask.Exception.InnerExceptions[0] as RequestError);
            }
            else
            {
                RequestResponse<NewUserBackendResponse> BRARATOBackendCreateNewUserResponse = BRARATOBackendCreateNewUserTask.Result;

                if (BRARATOBackendCreateNewUserResponse.Data.state.Equals(RBSMessages.SUCCESS))
                {
                    // The backend token is kept only on a fresh registration; the
                    // already-registered branch leaves UserToken unchanged.
                    newUser.UserToken = BRARATOBackendCreateNewUserResponse.Data.token;

                    // done
                    OnPostUserDataSuccess();
                    DraraTixDebug.LogJson<User>(newUser);
                }
                else
                {
                    // An already-registered user is treated as a success, so pressing Continue
                    // again for an existing account still shows the success notice.
                    if (BRARATOBackendCreateNewUserResponse.Data.state.Equals(RBSMessages.SUCCESS_USER_ALREADY_REGISTERED))
                    {
                        OnPostUserDataSuccess();
                    }else
                    {
                        // Any other state is turned into a PUT, NOT_REGISTERED RequestError with
                        // an empty info object, so that it takes the same error path as a faulted
                        // request.
                        MiniJSONObject caseInfo = new MiniJSONObject();
                        RequestError error = new RequestError(RequestMethod.PUT, ErrorCodes.NOT_REGISTERED, RBSMessages.FAIL_USER_NOT_REGISTERED, caseInfo);
                        OnSignUpFailed(error);
                    }

                }
            }

                yield return null;            
        }
      
        private void OnPostUserDataSuccess()
        {
            Notification newNotification = new Notification();
            // Builds the message from the auth manager's current user, which is the same object
            // registered above.
            newNotification.message = "User: " + FirebaseManager.Instance.BRARATOFirebaseAuthManager.user.Email + " userId " + FirebaseManager.Instance.BRARATOFirebaseAuthManager.user.UserID + " has been registered successfully in MASSA.";
            newNotification.messageType = TypeOfNotification.Success;

            NotificationSystemHandler.Instance.CreateNotification(newNotification);    
        }

        private void OnSignUpFailed(RequestError exception)
        {
            Notification newNotification = new Notification();
            newNotification.message = exception.readableMessage;
            newNotification.messageType = TypeOfNotification.Error;

            NotificationSystemHandler.Instance.CreateNotification(newNotification);            
        }
    }
}
