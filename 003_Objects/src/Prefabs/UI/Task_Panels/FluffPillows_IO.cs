/*
 * Swaps the pillow's sprite once per hit until the last sprite is shown, then finishes the task.
 * OnEnable must run first: it resets the hit count, shows sprite 0 and sets the target to the last
 * sprite index. PillowHit steps through the sprites. PillowRelease only writes a line to the chat
 * text.
 */
using UnityEngine;
using UnityEngine.UI;
using Prefabs.UI.Task_Panels.Common;

namespace Prefabs.UI.Task_Panels
{
	public class FluffPillows_IO : TaskPanel
	{
		[SerializeField] private GameObject pillow;
		[SerializeField] private Sprite[] pillowSprites;
		[SerializeField] private AudioClip[] sfx;
		[SerializeField] private ChatText chatText;
		private int targetHitCount;
		private int currentHitCount;
		private Image pillowImage;
		private bool pillowBeaten;
		
		protected override void OnEnable(){
			pillowBeaten = false;
			currentHitCount = 0;
			// The target is the last sprite index. With 4 sprites, 3 hits show sprites 1, 2 and 3,
			// and the third hit completes the task.
			targetHitCount = pillowSprites.Length - 1;
			pillowImage = pillow.gameObject.GetComponent<Image>();
			pillow.SetActive(true);
			pillowImage.sprite = pillowSprites[0];
		}

		public void PillowHit()
		{
			// Once the pillow is beaten, later hits are ignored. This keeps currentHitCount from
			// going past the last sprite index.
			if (!pillowBeaten)
			{
				currentHitCount += 1;

				if (currentHitCount == targetHitCount)
				{
					pillowBeaten = true;
					StartCoroutine(Done(1f, true));
				}
				
				//pillow change
				pillow.SetActive(false);
				// The sprite index equals the hit count; the last sprite is the beaten pillow.
				pillowImage.sprite = pillowSprites[currentHitCount];
				pillow.SetActive(true);
				
			}
		}

		void CheckWinCondition()
		{
			StartCoroutine(Done());
			pillowBeaten = true;
			taskPanel.SetActive(false);
			pillow.SetActive(false);
			controller.isUsingPanel = false;
		}

		public void PillowRelease(){
			chatText.screenText.text = "PILLOW RELEASED";
		}
	}
}
