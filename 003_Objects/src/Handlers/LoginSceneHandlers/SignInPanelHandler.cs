using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using Firebase.Auth;
using Objects;
using TMPro;
using UnityEngine;

#if !UNITY_IOS
using UniRx;
#else
using UniRx;

#endif
using UnityEngine.Networking;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Handlers.LoginSceneHandlers
{
    public class SignInPanelHandler : MonoBehaviour
    {
        public TMP_InputField emailIF;
        public TMP_InputField passwordIF;
        public ModularUIButtonHandler signInGameObject;

        public void SignIn()
        {
            StartCoroutine(SignInCoroutine());
        }

        private IEnumerator SignInCoroutine()
        {
            ShownMessagePanelNotify.ShowPanel("Verifying your data, please wait...", new List<(string title, Action onClick)>());

            //Normal sign in
            {
                Task<RequestState> task = FirebaseData.Instance.SignInWithEmailAndPasswordAsync(emailIF.text, passwordIF.text);
                while (task.IsCompleted == false)
                {
                    yield return null;
                }

                if (task.Result.isSuccess == false)
                {
                    ShownMessagePanelNotify.ShowPanel("Sign in failed, " + task.Result.message, new List<(string title, Action onClick)>());
                    yield break;
                }

                yield return StartCoroutine(this.OnSignInSuccess(false));
            }
        }


        public void UpdateButton()
        {
            signInGameObject.interactable = this.emailIF.text.Length >= 6 && this.passwordIF.text.Length >= 6;
        }

        public void SignInWithGoogle()
        {
            StartCoroutine(SignInWithGoogleCoroutine());
        }

        private IEnumerator SignInWithGoogleCoroutine()
        {
            ShownMessagePanelNotify.ShowPanel("Verifying your data, please wait...", new List<(string title, Action onClick)>());

            Task<RequestState> task = FirebaseData.Instance.SignInWithGoogleAsync(param:
#if !UNITY_EDITOR && UNITY_IOS
            false
#else
            true
#endif
            );

            while (task.IsCompleted == false)
            {
                yield return null;
            }

            if (task.Result.isSuccess == false)
            {
                ShownMessagePanelNotify.ShowPanel("Sign in failed, " + task.Result.message, new List<(string title, Action onClick)>());
                yield break;
            }

            yield return StartCoroutine(OnSignInSuccess());
        }


        public void SignInWithGameCenter()
        {
#if UNITY_IOS && !UNITY_EDITOR
            StartCoroutine(SignInWithGameCenterCoroutine());
#endif
        }


        private IEnumerator SignInWithGameCenterCoroutine()
        {
            ShownMessagePanelNotify.ShowPanel("Please wait...", new List<(string title, Action onClick)>());
            Task<RequestState> task = FirebaseData.Instance.SignInWithGameCenterAsync();

            while (task.IsCompleted == false)
            {
                yield return null;
            }

            if (task.Result.isSuccess == false)
            {
                ShownMessagePanelNotify.ShowPanel("Sign in failed, " + task.Result.message, new List<(string title, Action onClick)>());
                yield break;
            }

            yield return StartCoroutine(OnSignInSuccess());
        }

        public void SignInWithApple()
        {
#if UNITY_IOS && !UNITY_EDITOR
            StartCoroutine(SignInWithAppleCoroutine());
#endif
        }

        private IEnumerator SignInWithAppleCoroutine()
        {
            ShownMessagePanelNotify.ShowPanel("Please wait...", new List<(string title, Action onClick)>());
            Task<RequestState> task = FirebaseData.Instance.SignInWithAppleAsync();

            while (task.IsCompleted == false)
            {
                yield return null;
            }

            if (task.Result.isSuccess == false)
            {
                ShownMessagePanelNotify.ShowPanel("Sign in failed, " + task.Result.message, new List<(string title, Action onClick)>());
                yield break;
            }

            yield return StartCoroutine(OnSignInSuccess(true));
        }

        private IEnumerator CreateNewUserGGDCoroutine(User newUser)
        {
            (PlayerData.PlayerInfo playerInfo, string message) gainGeneratedTaskResult = (null, null);
            Task<(PlayerData.PlayerInfo, string)> gainGeneratedTask = FirebaseData.Instance.GenerateGamerLinkUser(newUser);

            while (gainGeneratedTask.IsCompleted == false)
            {
                yield return null;
            }

            gainGeneratedTaskResult = gainGeneratedTask.Result;

            if (gainGeneratedTaskResult.playerInfo == null)
            {
                ShownMessagePanelNotify.ShowPanel($"Can't generate your new user. Please report to us to get help. Detail : {gainGeneratedTaskResult.message}", new List<(string title, Action onClick)>());
            }
            else
            {
                ShownMessagePanelNotify.ShowPanel($"Welcome to Gamerlink! Please put a nickname and select your avatar image.", new List<(string title, Action onClick)>());
                yield return new WaitForSeconds(3f);

                NavigateBackendItems.SwitchToProfileMakingScene();
            }

            yield break;
        }

        #region Event chain functions
        private IEnumerator OnSignInSuccess(bool appleSignIn = false)
        {
            ShownMessagePanelNotify.ShowPanel(@$"Sign in successful! Go to next page to login into gamerlink.", new List<(string title, Action onClick)>());

            yield return null;
        }

        private void OnSignInFailed(RequestError exception)
        {
            ShownMessagePanelNotify.ShowPanel(@$"Sign in failed, check your username & password and try again.", new List<(string title, Action onClick)>());

            this.signInGameObject.interactable = false;
            this.emailIF.text = "";
            this.passwordIF.text = "";
        }
        #endregion
        public void ForgotPassword()
        {
            UIHelper.Instance.OpenForgotPasswordPanel();
        }
        public void CreateAccount()
        {
            ShowMessagePanelHandler.AState st = new ShowMessagePanelHandler.AState
            {
                text = "Let's Go!",
                onClick = (() =>
                {
                    UnityEngine.Application.OpenURL("http://portal.example/sign-up");
                })
            };

            ShowMessagePanelHandler.BState bt = new ShowMessagePanelHandler.BState
            {
                text = "Nah",
                onClick = (() =>
                {
                })
            };

            ShownMessagePanelNotify.ShowPanel("Hello! Click the link below to go to the registration page to register as Gamerlink users.", new List<(string title, Action onClick)>()
            {
                new (st.text, st.onClick) ,
                new (bt.text, bt.onClick)
            });
        }

        public void Cancel()
        {
            (transform as RectTransform).LeanMoveX(2000f, 1f);
        }
    }
}
