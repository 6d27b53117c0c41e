/*
 * Runs a task in which snakes are dragged one at a time and each drop destroys the snake with a
 * puff effect. OnEnable scatters the snakes and wraps each one in a DraggableItem. Pick-up jumps
 * the snake to the side opposite the stick and sets snakeGrabbed, and drop spawns the puff, plays
 * the death animation and destroys the snake half a second later. Update pulls a grabbed snake
 * across to the stick's side and plays the swat sound when it arrives, and it eases loose snakes
 * back to x=0. Once no snake remains, CheckWin hides the stick and calls Win.
 */
using Managers.GameManagers;
using System;
using System.Linq;
using System.Threading.Tasks;
using DG.Tweening;
using FMODUnity;
using static GamepadCursor;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class RemoveSnakes : DraggableTaskPanel
{
	[SerializeField]
	private GameObject poofPrefab;

	[SerializeField]
	private GameObject[] snakes;

	[SerializeField]
	private Image stick;

	[SerializeField]
	private Sprite[] stickSprites;

	[SerializeField]
	private Transform stickTip;

	[SerializeField]
	private SfxGroup sfx;

	private bool snakeGrabbed;

	protected override void OnEnable()
	{
		if (GameManager.Instance != null && GameManager.Instance.soundManager != null)
		{
			SoundManager.GetInstance().PlaySound(99);
		}
		base.OnEnable();
		if (!base.Registered)
		{
			return;
		}
		// Random.Range with ints gives 0 or 1; the snake at that index stays put, and every other
		// snake is repositioned.
		int keptIndex = UnityEngine.Random.Range(0, 2);
		Vector3[] positions = new Vector3[this.snakes.Length];
		// The snapshot reads every entry's transform, so no entry of snakes may be null at this
		// point.
		for (int i = 0; i < positions.Length; i++)
		{
			positions[i] = this.snakes[i].transform.localPosition;
		}
		for (int j = 0; j < this.snakes.Length; j++)
		{
			int keptSnakeIndex = keptIndex;
			int snakeIndex = j;
			GameObject snake = this.snakes[j];
			// Refreshing positions[j] on each pass means a later snake can borrow a spot that an
			// earlier pass already moved.
			positions[j] = ((snake != null) ? snake.transform.localPosition : default(Vector3));
			if (keptSnakeIndex != snakeIndex)
			{
				GameObject snake2 = this.snakes[j];
				// A snake whose Image has no sprite is placed on the stick's local position.
				// Because the copy has the stick's x, a positive x leads to the subtract branch,
				// so a stick at x=50 leaves the snake at x=-150.
				if (((snake2 != null) ? snake2.GetComponent<Image>() : null) != null && this.snakes[j].GetComponent<Image>().sprite == null)
				{
					GameObject snake3 = this.snakes[j];
					Transform snakeTransform = (snake3 != null) ? snake3.transform : null;
					Image stickImage = this.stick;
					if ((snakeTransform.localPosition = ((stickImage != null) ? stickImage.transform.localPosition : default(Vector3))).x > 0f)
					{
						Transform shiftedTransform;
						if (this.stick.transform.localPosition.x <= 0f)
						{
							Transform movedTransform = (shiftedTransform = this.snakes[j].transform);
							shiftedTransform.localPosition = movedTransform.localPosition + new Vector3(200f, 0f);
						}
						else
						{
							shiftedTransform = (snakeTransform = this.snakes[j].transform);
							snakeTransform.localPosition = shiftedTransform.localPosition - new Vector3(200f, 0f);
						}
					}
				}
				else
				{
					GameObject snake4 = this.snakes[j];
					int siblingIndex = (snake4 != null) ? snake4.transform.GetSiblingIndex() : 0;
					// Snakes are split into halves by sibling index. A snake from one half takes a
					// position borrowed from the other half, rotated by offset and pushed 200 units
					// or more to the side.
					int half = this.snakes.Length / 2;
					if (siblingIndex >= half)
					{
						int k = 0;
						while (k < this.snakes.Length)
						{
							if (!(this.snakes[k] == null || this.snakes[k].transform.GetSiblingIndex() >= half))
							{
								int positionCount = positions.GetLength(0);
								int halfSize = half;
								// offset is count-1-half, wrapped into range when negative. With 6
								// snakes, half is 3 and offset is 2, so a lower-half snake with
								// sibling index 1 takes positions[3].
								int offset = positionCount - 1 - halfSize;
								// Mathf.Max keeps the sideways multiple at 1 or more. For example,
								// 6 snakes with siblingIndex=4 and halfSize=3 give 6-4-1-6=-5, which is
								// clamped to 1, so the offset is +200.
								int sideMultiple = Mathf.Max(1, this.snakes.Length - siblingIndex - 1 - halfSize * 2);
								if (offset < 0)
								{
									offset += positions.GetLength(0);
								}
								this.snakes[k].transform.localPosition = positions[(this.snakes[k].transform.GetSiblingIndex() + offset) % positions.GetLength(0)] + new Vector3((float)(sideMultiple * 200), 0f);
							}
							k++;
						}
					}
					else
					{
						for (int l = 0; l < this.snakes.Length; l++)
						{
							if (!(this.snakes[l] == null || this.snakes[l].transform.GetSiblingIndex() < half))
							{
								int positionCount = positions.GetLength(0);
								int halfSize = half;
								int offset = positionCount - 1 - halfSize;
								// The mirror loop moves upper-half snakes, reading
								// positions[sibling-offset] and shifting left. The multiple comes
								// from the outer snake's sibling index: with 6 snakes and an outer
								// index of 1, max(1, 6-1-6) gives 1, so the shift is -200.
								int sideMultiple = Mathf.Max(1, this.snakes.Length - siblingIndex - halfSize * 2);
								if (offset < 0)
								{
									offset += positions.GetLength(0);
								}
								this.snakes[l].transform.localPosition = positions[(this.snakes[l].transform.GetSiblingIndex() - offset) % positions.GetLength(0)] + new Vector3(-(float)sideMultiple * 200, 0f);
							}
						}
					}
				}
			}
		}
		for (int m = 0; m < this.snakes.Length; m++)
		{
			if (!(this.snakes[m] == null))
			{
				GameObject snake = this.snakes[m];
				// The items are not stored; each callback captures its own snake and checks it for
				// null before acting.
				new DraggableTaskPanel.DraggableItem(base.Panel, this.snakes[m].GetComponent<RectTransform>(), delegate
				{
					if (!(snake == null))
					{
						// Pick-up puts the snake at x=-0.8 when the stick is right of centre and
						// at x=0.8 otherwise. Its y is -0.5 plus 500 per unit of the first snake's
						// y scale above 1, so a y scale of 1.2 gives 99.5.
						if (this.stick.transform.localPosition.x > 0f)
						{
							Transform snakeTransform = snake.transform;
							Vector3 basePosition = new Vector3(-0.8f, -0.5f, 0f);
							Vector3 localScale = ((this.snakes[0] != null) ? this.snakes[0].transform : snake.transform).localScale;
							snakeTransform.localPosition = basePosition + new Vector3(0f, 500f * (localScale.y - 1f));
						}
						else
						{
							Transform snakeTransform = snake.transform;
							Vector3 basePosition = new Vector3(0.8f, -0.5f, 0f);
							Vector3 localScale = ((this.snakes[0] != null) ? this.snakes[0].transform : snake.transform).localScale;
							snakeTransform.localPosition = basePosition + new Vector3(0f, 500f * (localScale.y - 1f));
						}
						// stickSprites index 1 is shown while a snake is held, and index 0 after
						// the drop.
						this.stick.sprite = this.stickSprites[1];
						this.snakeGrabbed = true;
						AndroidRumble.Vibrate(0L, 255);
					}
				}, delegate
				{
					if (!(snake == null))
					{
						this.stick.sprite = this.stickSprites[0];
						// The puff is parented to stickTip with a whole-degree z rotation from 0
						// to 359, grows to 3 and fades to alpha 0 over 0.4s, then is destroyed.
						// Without a child Image, it is destroyed at once.
						GameObject poof = Instantiate<GameObject>(this.poofPrefab, snake.transform.position, Quaternion.Euler(0f, 0f, UnityEngine.Random.Range(0, 360)), this.stickTip);
						AndroidRumble.Vibrate(50L, 255);
						Image poofImage = poof.GetComponentInChildren<Image>();
						if (poofImage != null)
						{
							Color color = poofImage.color;
							poofImage.transform.DOScale(3f, 0.4f);
							DOVirtual.Float(1f, 0f, 0.4f, delegate(float alpha)
							{
								color.a = alpha;
								poofImage.color = color;
							}).OnComplete(delegate
							{
								UnityEngine.Object.Destroy(poof);
							});
						}
						else
						{
							UnityEngine.Object.Destroy(poof);
						}
						snake.transform.localScale = Vector3.one * 2f;
						snake.GetComponent<Animator>().enabled = true;
						snake.GetComponent<Animator>().Play("Death_00");
						// Destroy runs 500ms after Death_00 starts, on the synchronization context
						// captured here, which in Unity posts back to the main thread.
						System.Threading.Tasks.Task.Delay(500).ContinueWith(delegate
						{
							UnityEngine.Object.Destroy(snake);
						}, TaskScheduler.FromCurrentSynchronizationContext());
						this.snakeGrabbed = false;
					}
				}, null, null, Array.Empty<Canvas>());
			}
		}
		// With gamepad UI shown, each surviving snake's DraggableItem component has ReleasedAction
		// invoked once, right after set-up.
		if (GameManager.ShowGamepadUI)
		{
			foreach (GameObject snake in from x in this.snakes
			where x != null
			select x)
			{
				snake.GetComponent<DraggableTaskPanel.DraggableItem>().ReleasedAction();
			}
		}
	}

	private void OnDisable()
	{
		if (GameManager.Instance != null && GameManager.Instance.soundManager != null)
		{
			SoundManager.GetInstance().StopSound(99);
		}
	}

	private void Update()
	{
		// swatPlaying is local and starts false every frame, so the stop branches only catch a sound
		// started earlier in the same loop.
		bool swatPlaying = false;
		if (base.Panel.Dragged)
		{
			foreach (GameObject snake in from x in this.snakes
			where x != null
			select x)
			{
				// While dragging, a grabbed snake on the far side of the stick moves 4.5% of its
				// gap per frame toward x=0.8 or -0.8 on the stick's side, keeping its y.
				if (this.stick.transform.localPosition.x > 0f && snake.transform.localPosition.x < 0f && this.snakeGrabbed)
				{
					snake.transform.localPosition = Vector3.MoveTowards(snake.transform.localPosition, new Vector3(0.8f, snake.transform.localPosition.y, 0f), Vector3.Distance(snake.transform.localPosition, new Vector3(0.8f, snake.transform.localPosition.y, 0f)) * 0.045f);
					float distance = Vector3.Distance(new Vector3(snake.transform.localPosition.x, 0f, 0f), new Vector3(0.8f, 0f, 0f));
					// Within 0.15 on x, the swat sound plays with its Type parameter set to the
					// index of the swatAction label.
					if (distance <= 0.15f && !swatPlaying)
					{
						this.sfx.Play(0, false);
						swatPlaying = true;
						this.sfx.SetFloat(0, "Type", (float)RuntimeUtils.GetLabelIndex("Sound Model Enum", "swatAction"));
					}
					else
					{
						if (distance > 0.15f && swatPlaying)
						{
							this.sfx.Stop(0);
							swatPlaying = false;
						}
					}
				}
				else
				{
					if (this.stick.transform.localPosition.x < 0f && snake.transform.localPosition.x > 0f && this.snakeGrabbed)
					{
						snake.transform.localPosition = Vector3.MoveTowards(snake.transform.localPosition, new Vector3(-0.8f, snake.transform.localPosition.y, 0f), Vector3.Distance(snake.transform.localPosition, new Vector3(-0.8f, snake.transform.localPosition.y, 0f)) * 0.045f);
						float distance = Vector3.Distance(new Vector3(snake.transform.localPosition.x, 0f, 0f), new Vector3(-0.8f, 0f, 0f));
						if (distance <= 0.15f && !swatPlaying)
						{
							this.sfx.Play(0, false);
							swatPlaying = true;
							this.sfx.SetFloat(0, "Type", (float)RuntimeUtils.GetLabelIndex("Sound Model Enum", "swatAction"));
						}
						else
						{
							if (distance > 0.15f && swatPlaying)
							{
								this.sfx.Stop(0);
								swatPlaying = false;
							}
						}
					}
					else
					{
						// A loose snake returns to x=0, instantly under reduced motion, otherwise
						// by a 0.4s tween, or a 0.15s tween once within 0.05.
						if (!this.snakeGrabbed)
						{
							if (this.ReducedMotion)
							{
								snake.transform.localPosition = new Vector3(0f, snake.transform.localPosition.y, 0f);
							}
							else
							{
								if (snake.transform.localPosition.x != 0f)
								{
									if (Mathf.Abs(snake.transform.localPosition.x) > 0.05f)
									{
										snake.transform.DOLocalMoveX(0f, 0.4f, false).SetEase(Ease.OutCubic);
									}
									else
									{
										snake.transform.DOLocalMoveX(0f, 0.15f, false).SetEase(Ease.OutCubic);
									}
								}
							}
							if (swatPlaying)
							{
								this.sfx.Stop(0);
								swatPlaying = false;
							}
						}
					}
				}
			}
		}
		else
		{
			foreach (GameObject snake in from x in this.snakes
			where x != null
			select x)
			{
				if (this.ReducedMotion)
				{
					snake.transform.localPosition = new Vector3(0f, snake.transform.localPosition.y, 0f);
				}
				else
				{
					if (snake.transform.localPosition.x != 0f)
					{
						snake.transform.DOLocalMoveX(0f, 0.4f, false).SetEase(Ease.OutCubic);
					}
				}
				if (swatPlaying)
				{
					this.sfx.Stop(0);
					swatPlaying = false;
				}
			}
		}
		bool wasFinished = this.finished;
		// Destroyed snakes compare equal to null in Unity, so finished turns true once all are
		// gone, and CheckWin runs only on the frame it changes from false.
		this.finished = !(from x in this.snakes
		where x != null
		select x).Any<GameObject>();
		if (this.finished && !wasFinished)
		{
			this.CheckWin();
		}
	}

	private void CheckWin()
	{
		// The drag is stopped, the button disabled and the stick and all its child graphics hidden
		// before any win path runs.
		base.Panel.Dragged = false;
		base.Panel.Button.interactable = false;
		this.stick.GetComponent<Image>().enabled = false;
		Graphic[] graphics = this.stick.GetComponentsInChildren<Graphic>();
		for (int i = 0; i < graphics.Length; i++)
		{
			graphics[i].enabled = false;
		}
		this.stick.sprite = null;
		if (this.ReducedMotion)
		{
			base.Win(true);
		}
		else if (base.Panel.GamepadCursor != null)
		{
			DOVirtual.DelayedCall(0.75f, delegate
			{
				base.Win(true);
			}, false);
		}
		else
		{
			// Win runs at once under reduced motion, after 0.75s with a gamepad cursor, or after
			// the stick slides 1500 units off in the direction of its y sign, downward when y is
			// below 0.
			base.StartCoroutine(base.SlideUtensilAway(this.stick.rectTransform, new Vector3(0f, (this.stick.rectTransform.localPosition.y < 0f) ? (-1500f) : 1500f, 0f), delegate
			{
				base.Win(true);
			}));
		}
	}
}
