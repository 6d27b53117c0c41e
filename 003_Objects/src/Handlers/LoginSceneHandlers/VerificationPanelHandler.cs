/*
 * Drives an email-verification panel whose buttons start coroutines that call EmailAuth to resend
 * the verification mail or check verification status, wait for the returned task, and then write a
 * result message to verificationText. Sending a mail, or a failed request, starts a 60-second
 * cooldown that Update counts down each frame and shows in cooldownText. While the cooldown runs,
 * resend requests are ignored. A check reporting the account verified clears the cooldown and
 * calls EmailAuth.LogIn.
 */
using System;
using System.Collections;
using System.Security.Cryptography;
using Objects;
using TMPro;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Handlers.LoginSceneHandlers
{
    public class VerificationPanelHandler : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI cooldownText;
        [SerializeField] private TextMeshProUGUI verificationText;
        private bool onCooldown;
        private float currentCooldown;

        private void Update()
        {
            if (onCooldown)
            {
                // Subtracts the frame time and clears the flag once the remaining time is zero or
                // below; the text is still written that frame and truncated, so 0.4 seconds left
                // shows "Cooldown: 0".
                onCooldown = (currentCooldown -= Time.deltaTime) > 0;
                cooldownText.text = $"Cooldown: {(int) currentCooldown}";
            }
        }

        public void ResendVerificationEmail()
        {
            // Only resending is blocked by the cooldown; CheckVerified can run at any time.
            if (onCooldown) return;
            StartCoroutine(ResendVerificationEmailCoroutine());
        }
        private IEnumerator ResendVerificationEmailCoroutine()
        {
            yield return null;
            var task = EmailAuth.ResendVerificationEmail();
            // Polls the task once per frame, so the handlers below run inside the coroutine on
            // Unity's main thread.
            yield return new WaitUntil(() => task.IsCompleted);
            // On a faulted task only the first inner exception is passed on, cast to RequestError.
            if (task.Exception != null)
                OnSendVerificationEmailFailed(task.Exception.InnerExceptions[0] as RequestError);
            else
                OnSendVerificationEmailSuccess();
        }
        
        public void CheckVerified()
        {
            StartCoroutine(CheckVerifiedCoroutine());
        }

        private IEnumerator CheckVerifiedCoroutine()
        {
            yield return null;
            var task = EmailAuth.CheckVerified();
            yield return new WaitUntil(() => task.IsCompleted);
            if (task.Exception != null)
                OnVerifyCheckFailed(task.Exception.InnerExceptions[0] as RequestError);
            else
                OnVerifyCheckSuccess(task.Result);
        }
        
        private void OnVerifyCheckSuccess(bool isVerified)
        {
            if(isVerified)
            {
                // Update stops writing cooldownText once the flag is false, so the label keeps its
                // last value.
                onCooldown = false;
                verificationText.text = "Hesabınız doğrulandı.\nYönlendiriliyorsunuz.";
                EmailAuth.LogIn();
            }
            else
            {
                verificationText.text = "Hesabınız doğrulanmadı,\nLütfen kontrol ediniz";
            }
        }

        private void OnVerifyCheckFailed(RequestError exception)
        {
            ActivateVerificationCooldown();
            verificationText.text = $"Hesap doğrulanırken hata oluştu: {exception.readableMessage}";
        }

        private void OnSendVerificationEmailSuccess()
        {
            ActivateVerificationCooldown();
            verificationText.text = "!!Mail gönderildi!!\n\nMaili kaçırdıysanız,\nzamanla \"RESEND MAIL\"e basarak\nmaili yeniden gönderebilirsiniz!";
        }
        
        private void OnSignUpFailed(String exception)
        {
            verificationText.text = $"Hesap oluşturulurken hata oluştu!: {exception}";
        }

        private void OnSendVerificationEmailFailed(RequestError exception)
        {
            ActivateVerificationCooldown();
            verificationText.text = $"Mail gönderilirken hata oluştu: {exception.readableMessage}";
        }

        private void ActivateVerificationCooldown()
        {
            onCooldown = true;
            // Counted in seconds, because Update subtracts Time.deltaTime.
            currentCooldown = 60;
            cooldownText.text = $"Cooldown: {(int) currentCooldown}";
        }
    }
}
