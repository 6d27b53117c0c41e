/*
 * Runs a lever task: PullLeverDown starts a coroutine that flags the lever as pulling and rumbles
 * the right side of the gamepad, and FixedUpdate steps the lever sprite through leverAnimation by
 * elapsed time. Seeing the last frame on two steps in a row marks the lever down and then
 * completes the task. ReleaseLever starts a coroutine that sets reversed, which ends the pull
 * loop, stops pulling and snaps the lever back to its first frame.
 */
using System.Collections;
using Prefabs.UI.Task_Panels.Common;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Prefabs.UI.Task_Panels
{
	public class FixResetEnginePower_IO : TaskPanel
	{
		[SerializeField]
		private GameObject lever;

		[SerializeField]
		private Sprite[] leverAnimation;

		[SerializeField]
		private int keyFrameRate;

		[SerializeField]
		private TextMeshProUGUI text;

		[SerializeField]
		private AudioClip[] sfx;

		private float animSpeed;

		private bool pullingDown;

		private int animCount;

		private float startTime;

		private Image leverImage;

		private bool isDown;

		private bool reversed;

		private bool powerRestored;

		protected override void Awake()
		{
			base.Awake();
			// Seconds per animation frame; a keyFrameRate of 12 gives 0.2, so each sprite holds
			// for 0.2 seconds.
			animSpeed = keyFrameRate / 60f;
			animCount = leverAnimation.Length - 1;
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			isDown = false;
			pullingDown = false;
			reversed = false;
			powerRestored = false;
			startTime = Time.time;
			text.gameObject.SetActive(false);
			lever.GetComponent<Image>().sprite = leverAnimation[0];
			if (leverImage == null)
			{
				leverImage = lever.GetComponent<Image>();
			}
		}

		private void FixedUpdate()
		{
			if (!taskFinished && pullingDown)
			{
				// Frame index from elapsed time; 0.5 seconds at 0.2 per frame gives frame 2,
				// capped at the last index below.
				float frame = (Time.time - startTime) / animSpeed;
				// The first step that sees the last frame sets isDown, and the next completes the
				// task, so the lever must stay pulled one more step.
				if (leverImage.sprite == leverAnimation[animCount] && isDown)
				{
					pullingDown = false;
					powerRestored = true;
					reversed = false;
					text.gameObject.SetActive(false);
					CompleteTask();
				}
				else if (leverImage.sprite == leverAnimation[animCount])
				{
					isDown = true;
				}
				else if (!isDown)
				{
					leverImage.sprite = leverAnimation[Mathf.Min((int)frame, animCount)];
				}
				// The sound plays on every fixed step while pulling.
				audioSource.PlayOneShot(sfx[1]);
			}
		}

		/// <summary>The gamepad's rumble, left and right.</summary>
		private readonly VibrationChannel leftChannel = new VibrationChannel(VibrationChannel.Side.Left);
		private readonly VibrationChannel rightChannel = new VibrationChannel(VibrationChannel.Side.Right);

		/// <summary>Rumbles the side of the gamepad at the intensity (0 to 1).</summary>
		private void PlayVibration(VibrationChannel channel, float intensity) => channel.SetVibration(intensity);

		public void PullLeverDown()
		{
			StartCoroutine(PowerDownSequence(animSpeed));
		}

		public void ReleaseLever()
		{
			StartCoroutine(RestoringPower(animSpeed));
		}

		private IEnumerator PowerDownSequence(float time)
		{
			pullingDown = true;
			reversed = false;
			startTime = Time.time;
			PlayVibration(rightChannel, 1);
			leftChannel.TurnVibrationOff();
			while (!taskFinished && !powerRestored && !reversed)
			{
				// Polls once per frame interval; when the loop ends, the rumble stops and pulling
				// is cleared.
				yield return new WaitForSeconds(time);
			}
			rightChannel.TurnVibrationOff();
			pullingDown = false;
		}

		private IEnumerator RestoringPower(float time)
		{
			reversed = true;
			// If pulling is still set, waits one frame interval and clears it; then the lever
			// returns to frame 0.
			while (!taskFinished && pullingDown && !powerRestored && reversed)
			{
				yield return new WaitForSeconds(time);
				pullingDown = false;
			}
			leverImage.sprite = leverAnimation[0];
		}
	}
}
