/*
 * Runs a four-breaker switch task in which each breaker's child image toggles between a pair of
 * sprites. Breaker k uses switchSprites 2k and 2k+1, and RandomizeStart picks one of each pair at
 * random. FlipSwitch toggles the clicked breaker within its pair, rotates it to match the sprite,
 * and checks whether every breaker shows the first sprite of its pair, which plays a sound cue and
 * closes the panel.
 */
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Prefabs.UI.Task_Panels
{
	public class FixLights_IO : TaskPanel
	{
		[SerializeField]
		private GameObject[] breakers;

		[SerializeField]
		private Sprite[] switchSprites;

		[SerializeField]
		private Sprite[] ledSprites;

		[SerializeField]
		private Image[] ledSpritesOnCheck;

		private bool[] isWorking;

		[SerializeField]
		private AudioClip[] sfx;

		protected override void OnEnable()
		{
			base.OnEnable();
		}

		public void RandomizeStart()
		{
			// Random.Range(0, 2) returns 0 or 1, so each breaker gets either sprite of its own
			// pair with even odds.
			breakers[0].transform.GetChild(0).GetComponent<Image>().sprite = switchSprites[((Random.Range(0, 2) > 0) ? 1 : 0)];
			breakers[1].transform.GetChild(0).GetComponent<Image>().sprite = switchSprites[((Random.Range(0, 2) > 0) ? 3 : 2)];
			breakers[2].transform.GetChild(0).GetComponent<Image>().sprite = switchSprites[((Random.Range(0, 2) > 0) ? 5 : 4)];
			breakers[3].transform.GetChild(0).GetComponent<Image>().sprite = switchSprites[((Random.Range(0, 2) > 0) ? 7 : 6)];
			foreach (var gameObject in breakers)
			{
				// A sprite whose name lacks "down" flips the breaker 180 degrees about X, and a
				// name with "down" leaves it unrotated, so the sprite name alone sets the pose.
				if (gameObject.transform.GetChild(0).GetComponent<Image>().sprite.name.IndexOf("down") == -1)
				{
					gameObject.transform.localRotation = Quaternion.Euler(180f, 0f, 0f);
				}
				else
				{
					gameObject.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
				}
			}
		}

		public void FlipSwitch(GameObject breaker)
		{
			// Clicks are ignored while the local player can't do tasks.
			if (LocalPlayerInfo.Instance.PlayerCanDoTasks)
			{
				// The breaker's position among its siblings picks its sprite pair, so the
				// hierarchy order must match the breakers array order that RandomizeStart and
				// CheckWinCondition use.
				int siblingIndex = breaker.transform.GetSiblingIndex();
				if (siblingIndex == 0)
				{
					// A sprite that is neither of the pair is left alone, and the breaker is only
					// re-rotated below.
					if (breaker.transform.GetChild(0).GetComponent<Image>().sprite == switchSprites[0])
					{
						breaker.transform.GetChild(0).GetComponent<Image>().sprite = switchSprites[1];
					}
					else if (breaker.transform.GetChild(0).GetComponent<Image>().sprite == switchSprites[1])
					{
						breaker.transform.GetChild(0).GetComponent<Image>().sprite = switchSprites[0];
					}
				}
				else if (siblingIndex == 1)
				{
					if (breaker.transform.GetChild(0).GetComponent<Image>().sprite == switchSprites[2])
					{
						breaker.transform.GetChild(0).GetComponent<Image>().sprite = switchSprites[3];
					}
					else if (breaker.transform.GetChild(0).GetComponent<Image>().sprite == switchSprites[3])
					{
						breaker.transform.GetChild(0).GetComponent<Image>().sprite = switchSprites[2];
					}
				}
				else if (siblingIndex == 2)
				{
					if (breaker.transform.GetChild(0).GetComponent<Image>().sprite == switchSprites[4])
					{
						breaker.transform.GetChild(0).GetComponent<Image>().sprite = switchSprites[5];
					}
					else if (breaker.transform.GetChild(0).GetComponent<Image>().sprite == switchSprites[5])
					{
						breaker.transform.GetChild(0).GetComponent<Image>().sprite = switchSprites[4];
					}
				}
				else if (siblingIndex == 3)
				{
					if (breaker.transform.GetChild(0).GetComponent<Image>().sprite == switchSprites[6])
					{
						breaker.transform.GetChild(0).GetComponent<Image>().sprite = switchSprites[7];
					}
					else if (breaker.transform.GetChild(0).GetComponent<Image>().sprite == switchSprites[7])
					{
						breaker.transform.GetChild(0).GetComponent<Image>().sprite = switchSprites[6];
					}
				}
				if (breaker.transform.GetChild(0).GetComponent<Image>().sprite.name.IndexOf("down") == -1)
				{
					breaker.transform.localRotation = Quaternion.Euler(180f, 0f, 0f);
				}
				else
				{
					breaker.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
				}
				CheckWinCondition();
			}
		}

		private void CheckWinCondition()
		{
			// Solved when breakers 0 to 3 show sprites 0, 2, 4 and 6; any other mix leaves the
			// panel open.
			if (breakers[0].transform.GetChild(0).GetComponent<Image>().sprite == switchSprites[0] && breakers[1].transform.GetChild(0).GetComponent<Image>().sprite == switchSprites[2] && breakers[2].transform.GetChild(0).GetComponent<Image>().sprite == switchSprites[4] && breakers[3].transform.GetChild(0).GetComponent<Image>().sprite == switchSprites[6])
			{
				SoundCueData.Instance.Play(3, false);
				CompleteAndClose();
			}
		}
	}
}
