/*
 * Animates one vote token in the voting display. Start styles it once, as either a skipped vote or
 * a voter's colored vote, and the counter text is set from outside. PulseCounter and ShrinkObject
 * share one coroutine slot, so a request made while an animation runs is dropped. OnDestroy stops
 * any animation still running.
 */
using System.Collections;
using Photon.Pun;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Handlers.GameHandlers.VotingHandlers
{
   public class VotedPrefabHandler : MonoBehaviour
   {
      [Header("Shown Vote")] public GameObject shownVoteObj;
      public RectTransform mask;
      public Image player;
      public Image bits;
      public Image eyes;

      [Header("Blind Vote")] public GameObject blindVoteObj;
      public TMP_Text counter;

      private readonly Vector3 pulseMaxScale = new Vector3(1.45f, 1.45f, 1);
      private readonly Vector3 pulseMinScale = new Vector3(1, 1, 1);
      private readonly float pulseDuration = 0.5f;

      [System.NonSerialized] public string voterId;
      [System.NonSerialized] public bool isASkippedVote;

      private Coroutine scaleCoroutine;

      private void Start()
      {
         // A skipped vote squares the mask to its width, removes the player image and whitens the
         // bits.
         if (isASkippedVote)
         {
            var size = mask.sizeDelta;
            mask.sizeDelta = new Vector2(size.x, size.x);
            Destroy(player);

            bits.color = Color.white;
         }
         else
         {
            // The color is looked up by voterId, so voterId must be set before Start runs.
            eyes.color = VoteHandler.Instance.GetColorFromVoterId(voterId);
         }
      }

      private void OnDestroy()
      {
         Stop_UpdateScale();
      }

      public void SetCounter(int count)
      {
         counter.text = count.ToString();
      }

      #region Pulse Animation

      public void PulseCounter()
      {
         if(scaleCoroutine == null)
            scaleCoroutine = StartCoroutine(C_PulseObject(pulseDuration, pulseMinScale, pulseMaxScale, counter.transform));
      }

      public void ShrinkObject()
      {
         if(scaleCoroutine == null)
            scaleCoroutine = StartCoroutine(C_UpdateScale(pulseDuration, transform.localScale, new Vector3(0.9f, 0.9f, 1f), transform));
      }

      private IEnumerator C_PulseObject(float maxDuration, Vector3 minScale, Vector3 maxScale, Transform transformObj)
      {
         var timer = 0f;
         while (timer < maxDuration)
         {
            // The master client adds frame time. Other clients add the fixed step each frame, so
            // their pace follows frame rate.
            timer += PhotonNetwork.IsMasterClient ? Time.deltaTime : Time.fixedDeltaTime;
            // timer * 4 runs from 0 to 2, so PingPong peaks at 0.25s and falls back by 0.5s,
            // giving one beat. For example, at 0.1s the scale is 1 + 0.4 * 0.45 = 1.18.
            transformObj.localScale = Vector3.Lerp(minScale, maxScale, Mathf.PingPong(timer * 4, 1));
            yield return null;
         }

         // Snaps back to minScale because the last frame can stop short of the low point.
         transformObj.localScale = minScale;
         scaleCoroutine = null;
      }

      private IEnumerator C_UpdateScale(float maxDuration, Vector3 startScale, Vector3 endScale, Transform transformObj)
      {
         var timer = 0f;

         while (timer < maxDuration)
         {
            timer += PhotonNetwork.IsMasterClient ? Time.deltaTime : Time.fixedDeltaTime;
            float t = timer / maxDuration;

            // Lerp clamps t, so a last frame that overshoots still lands exactly on endScale.
            var currentScale = Vector3.Lerp(startScale, endScale, t);

            // Assign the localScale
            transformObj.localScale = currentScale;

            yield return null;
         }

         scaleCoroutine = null;
      }

      #region Stop Coroutines

      private void Stop_UpdateScale()
      {
         if (scaleCoroutine != null)
            StopCoroutine(scaleCoroutine);
      }

      #endregion

      #endregion
   }
}
