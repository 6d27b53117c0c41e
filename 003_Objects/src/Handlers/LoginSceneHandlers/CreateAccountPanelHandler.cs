/*
 * Drives the sign-up panel of the login scene. UpdateCreateButton enables the create button only
 * when the email and password fields pass their checks. CreateAccount then starts a coroutine that
 * waits on the Firebase sign-up task and turns its result into a success or error notification. A
 * separate chain runs from the backend user-creation result: it sends a verification email, opens
 * the verification panel, and polls the cloud until the current user reads as verified. Each
 * asynchronous step is a Task that a coroutine waits on frame by frame, so its continuation runs
 * back on Unity's main thread.
 */
using UnityEngine;
using TMPro;
using Objects;
using System.Collections;
using Photon.Pun;
using System.Threading.Tasks;
using System.Text.RegularExpressions;
using UnityEngine.UI;
using ProfanityFilter.ProfanityFilter;

namespace Handlers.LoginSceneHandlers
{
    public partial class CreateAccountPanelHandler : MonoBehaviour
    {
        //components
        public TMP_InputField emailIF;
        public TMP_InputField nicknameIF;
        public TMP_InputField firstNameIF;
        public TMP_InputField lastNameIF;
        public TMP_InputField passwordIF;
        public TMP_InputField repeatPasswordIF;
        public ModularUIButtonHandler createAccountGameObject;

        /// <summary>
        /// Two mutually exclusive groups of fields; SetContainerActive shows exactly one of them.
        /// </summary>
        public GameObject emailPasswordContainer;
        public GameObject firstLastNicknameContainer;

        private User newUser;
        private ProfanityFilter.ProfanityFilter.ProfanityFilter filter;


        void Start()
        {
            filter = new ProfanityFilter.ProfanityFilter.ProfanityFilter();
            UpdateCreateButton();
        }

        /// <summary>
        /// Passing true shows the email/password group and hides the name/nickname group; false
        /// does the reverse.
        /// </summary>
        public void SetContainerActive(bool emailPassword)
        {
            emailPasswordContainer.SetActive(emailPassword);
            firstLastNicknameContainer.SetActive(!emailPassword);
        }

        /// <summary>
        /// Attempt a new signup!
        /// </summary>
        public void CreateAccount()
        {
            StartCoroutine(SignUpCoroutine());
        }

        /// <summary>
        /// Sends the email, password, first name, last name and nickname as typed, with no
        /// trimming, to the auth manager's sign-up call.
        /// </summary>
        private IEnumerator SignUpCoroutine()
        {
            Task<RequestState> SignInTask = FirebaseManager.Instance.BRARATOFirebaseAuthManager.AuthenticationSignUp(emailIF.text, passwordIF.text, firstNameIF.text, lastNameIF.text, nicknameIF.text);
            // Polls IsCompleted once per frame instead of awaiting, so the code after this line
            // runs inside the coroutine on the main thread.
            yield return new WaitUntil(() => SignInTask.IsCompleted);

            if (SignInTask.Exception != null)
            {
                // A faulted Task wraps its errors in an AggregateException; only the first inner
                // exception is passed on, cast to RequestError so its readable message can be
                // shown.
                OnSignUpFailed(SignInTask.Exception.InnerExceptions[0] as RequestError);
            }
            else
            {
                // reset data
                FirebaseManager.Instance.BRARATOFirebaseAuthManager.CloudDatabaseReference = null;
                // Before the success notice, the auth manager's cloud database reference is
                // cleared so that no data held from an earlier session carries over.
                OnSignUpSuccess();               
            }
        }

        /// <summary>
        /// Method which updates the Create button
        /// Should be called on all UserInput modifications
        /// UnityEvents should be added on UnityEditor
        /// </summary>
        public void UpdateCreateButton()
        {
            bool allConditionsMatched = true;

            //validate email regular expression and the password matcher of anything
            allConditionsMatched = Regex.IsMatch(emailIF.text, EMAIL_REGEX) && passwordIF.text.Length > 0 && passwordIF.text.Equals(repeatPasswordIF.text);

            // Enabled only if the email matches EMAIL_REGEX, the password is not empty and the
            // repeat field equals it exactly. Equals is ordinal and case-sensitive, so "Pass1"
            // against "pass1" keeps the button disabled.
            if (allConditionsMatched)
            {
                createAccountGameObject.interactable = true;
            }
            else
            {
                createAccountGameObject.interactable = false;
            }
        }

        /// <summary>
        /// Triggered when the Firebase authentication finished successfully
        /// </summary>
        private void OnSignUpSuccess()
        {
            Notification newNotification = new Notification();
            newNotification.message = "Your account has been created. Please verify your email before signing in.";
            newNotification.messageType = TypeOfNotification.Success;

            NotificationSystemHandler.Instance.CreateNotification(newNotification);
        }

        /// <summary>
        /// Registers newUser with the backend; a non-success state produces an error notification.
        /// </summary>
        private IEnumerator CreateNewUserBRARATOCoroutine()
        {
            // Sends the newUser field to the backend and waits for its response the same way
            // SignUpCoroutine does.
            Task<RequestResponse<NewUserBackendResponse>> BRARATOBackendCreateNewUserTask =
                FirebaseManager.Instance.BRARATOBackendManager.BRARATOBackendCreateNewUser(newUser);

            yield return new WaitUntil(() => BRARATOBackendCreateNewUserTask.IsCompleted);            

            if (BRARATOBackendCreateNewUserTask.Exception != null)
            {
                OnSignUpFailed(BRARATOBackendCreateNewUserTask.Exception.InnerExceptions[0] as RequestError);
            }
            else
            {

                // Result is read only on the branch where no exception was recorded.
                RequestResponse<NewUserBackendResponse> BRARATOBackendCreateNewUserResponse = BRARATOBackendCreateNewUserTask.Result;

                DraraTixDebug.LogJson<User>(newUser);

                // Only the SUCCESS state leads on to the verification-email chain; any other state
                // ends here with a generic error notification.
                if (BRARATOBackendCreateNewUserResponse.Data.state.Equals(RBSMessages.SUCCESS))
                {
                    OnPostUserDataSuccess();
                }
                else
                {
                    Notification failedNotification = new Notification();
                    failedNotification.message = "Your user could not be added in our system. Please try again.";
                    failedNotification.messageType = TypeOfNotification.Error;

                    NotificationSystemHandler.Instance.CreateNotification(failedNotification);
                }

            }

            yield return null;
        }


        private IEnumerator OnPostUserDataSuccessCoroutine()
        {
            // The wait also stops when Exception is set, but a faulted task already reports
            // IsCompleted, so the wait ends on success, fault or cancellation alike.
            Task<RequestState> SendEmailVerficationTask = FirebaseManager.Instance.BRARATOFirebaseAuthManager.SendEmailVerification();

            yield return new WaitUntil(() => SendEmailVerficationTask.IsCompleted || SendEmailVerficationTask.Exception != null);
            
            if (SendEmailVerficationTask.Exception != null)
            {
                OnSignUpFailed(SendEmailVerficationTask.Exception.InnerExceptions[0] as RequestError);
            }
            else
            {
                //check if verified
                OnSendVerificationEmailSuccess();                
            }
        }

        /// <summary>
        /// Shows the success notice, then starts the verification-email coroutine, which is the
        /// next link in the chain.
        /// </summary>
        private void OnPostUserDataSuccess()
        {
            Notification newNotification = new Notification();
            newNotification.message = "Your user has been added in our system. Please verify your email before signing in.";
            newNotification.messageType = TypeOfNotification.Success;

            NotificationSystemHandler.Instance.CreateNotification(newNotification);
            StartCoroutine(OnPostUserDataSuccessCoroutine());
        }

        private void OnSendVerificationEmailSuccess()
        {
            Notification newNotification = new Notification();
            // The address is read from the auth manager's current user, not from emailIF.
            newNotification.message = "A verification email has been sent to " + FirebaseManager.Instance.BRARATOFirebaseAuthManager.user.Email;
            newNotification.messageType = TypeOfNotification.Success;

           //add listen to notification to check user if user is verified
           StartCoroutine(CheckIsVerifiedCoroutine());
           // The polling coroutine starts before the verification panel opens, so checking is
           // already under way when the panel appears.
           UIHelper.Instance.OpenVerificationPanel();

            NotificationSystemHandler.Instance.CreateNotification(newNotification);
        }

        /// <summary>
        /// Asks the cloud whether the current user's email is verified; on true it sets
        /// VerifiedEmailStatus on the local user.
        /// </summary>
        private IEnumerator CheckIsVerifiedCoroutine()
        {
            //check cloud
            Task<RequestResponse<bool>> checkIfEmailIsVerifiedTask = FirebaseManager.Instance.BRARATOFirebaseAuthManager.CheckCurrentUserIsVerifiedCloud();
            yield return new WaitUntil(() => checkIfEmailIsVerifiedTask.IsCompleted);

            if (checkIfEmailIsVerifiedTask.Exception == null && checkIfEmailIsVerifiedTask.Result.Data == true)
            {
                //update user
                FirebaseManager.Instance.BRARATOFirebaseAuthManager.user.VerifiedEmailStatus = true;
            }
            else
            {
                //retry
                yield return null;
                // On a fault or a false answer, waits one frame and starts a fresh copy of this
                // coroutine. Polling therefore goes on until a check returns true or this
                // component stops its coroutines.
                StartCoroutine(CheckIsVerifiedCoroutine());
            }
        }

        /// <summary>
        /// Shared error path for all three asynchronous steps; it displays the RequestError's
        /// readableMessage as an error notification.
        /// </summary>
        private void OnSignUpFailed(RequestError exception)
        {
            Notification newNotification = new Notification();
            newNotification.message = exception.readableMessage;
            newNotification.messageType = TypeOfNotification.Error;

            NotificationSystemHandler.Instance.CreateNotification(newNotification);            
        }

        /// <summary>
        /// Called from the UI Canvas
        /// </summary>
        public void SignIn()
        {
            StartCoroutine(SignInCoroutine());
        }

        /// <summary>
        /// Called from the UI Canvas
        /// </summary>
        public void Cancel()
        {
            StartCoroutine(CancelCoroutine());
        }

        /// <summary>
        /// Verification of nickname profanities
        /// </summary>
        public void CheckNickNameForProfanities()
        {
            // Hands the input field itself to the profanity handler, so that handler can read or
            // change the nickname text directly.
            ProfanityHandler.Instance.CheckNicknameForProfanity(nicknameIF);
        }
    }
}
