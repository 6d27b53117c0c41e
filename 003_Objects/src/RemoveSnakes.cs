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

/// <summary>
/// Snakes on a stick: each snake is dragged off and destroyed on release, and the panel is finished
/// once no snake objects remain.
/// </summary>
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
		// Random.Range(0, 2) yields 0 or 1. That snake index keeps its layout; all the others are
		// repositioned.
		int num = UnityEngine.Random.Range(0, 2);
		// Captures every snake's current local position before any snake is moved, so later
		// lookups read the original layout.
		Vector3[] array = new Vector3[this.snakes.Length];
		for (int i = 0; i < array.Length; i++)
		{
			array[i] = this.snakes[i].transform.localPosition;
		}
		for (int j = 0; j < this.snakes.Length; j++)
		{
			int num2 = num;
			int num3 = j;
			GameObject snake = this.snakes[j];
			array[j] = ((snake != null) ? snake.transform.localPosition : default(Vector3));
			bool flag = num2 != num3;
			if (flag)
			{
				GameObject snake2 = this.snakes[j];
				bool flag2 = ((snake2 != null) ? snake2.GetComponent<Image>() : null) != null && this.snakes[j].GetComponent<Image>().sprite == null;
				if (flag2)
				{
					GameObject snake3 = this.snakes[j];
					Transform transform = (snake3 != null) ? snake3.transform : null;
					Image middle = this.stick;
					// The assignment both moves the snake onto the stick's position and tests the
					// stick's X. A nested branch can only run when X is greater than zero and then
					// shifts the snake 200 units left.
					bool flag3 = (transform.localPosition = ((middle != null) ? middle.transform.localPosition : default(Vector3))).x > 0f;
					if (flag3)
					{
						Transform transform3;
						if (this.stick.transform.localPosition.x <= 0f)
						{
							Transform transform2 = (transform3 = this.snakes[j].transform);
							Vector3 a = transform2.localPosition;
							transform3.localPosition = a + new Vector3(200f, 0f);
						}
						else
						{
							transform3 = (transform = this.snakes[j].transform);
							Vector3 a = transform3.localPosition;
							transform.localPosition = a - new Vector3(200f, 0f);
						}
					}
				}
				else
				{
					GameObject snake4 = this.snakes[j];
					int num4 = (snake4 != null) ? snake4.transform.GetSiblingIndex() : 0;
					// Snakes are split into halves by sibling index. A snake from one half takes a
					// position borrowed from the other half, rotated by num8 and pushed 200 units
					// or more to the side.
					int num5 = this.snakes.Length / 2;
					bool flag4 = num4 >= num5;
					if (flag4)
					{
						int k = 0;
						while (k < this.snakes.Length)
						{
							bool flag5 = this.snakes[k] == null || this.snakes[k].transform.GetSiblingIndex() >= num5;
							if (!flag5)
							{
								int num6 = array.GetLength(0);
								int num7 = num5;
								int num8 = num6 - 1 - num7;
								// Mathf.Max keeps the sideways multiple at 1 or more. For example,
								// 6 snakes with num4=4 and num7=3 give 6-4-1-6=-5, which is
								// clamped to 1, so the offset is +200.
								int num9 = Mathf.Max(1, this.snakes.Length - num4 - 1 - num7 * 2);
								bool flag6 = num8 < 0;
								if (flag6)
								{
									num8 += array.GetLength(0);
								}
								this.snakes[k].transform.localPosition = array[(this.snakes[k].transform.GetSiblingIndex() + num8) % array.GetLength(0)] + new Vector3((float)(num9 * 200), 0f);
							}
							k++;
						}
					}
					else
					{
						for (int l = 0; l < this.snakes.Length; l++)
						{
							bool flag7 = this.snakes[l] == null || this.snakes[l].transform.GetSiblingIndex() < num5;
							if (!flag7)
							{
								int num10 = array.GetLength(0);
								int num11 = num5;
								int num12 = num10 - 1 - num11;
								int num13 = Mathf.Max(1, this.snakes.Length - num4 - num11 * 2);
								bool flag8 = num12 < 0;
								if (flag8)
								{
									num12 += array.GetLength(0);
								}
								// C# % keeps the sign of the dividend, so the index here must stay
								// non-negative for the array lookup to be valid.
								this.snakes[l].transform.localPosition = array[(this.snakes[l].transform.GetSiblingIndex() - num12) % array.GetLength(0)] + new Vector3((float)(-(float)num13 * 200), 0f);
							}
						}
					}
				}
			}
		}
		for (int m = 0; m < this.snakes.Length; m++)
		{
			bool flag9 = this.snakes[m] == null;
			if (!flag9)
			{
				GameObject gameObject = this.snakes[m];
				// Every remaining snake gets its own drag handler. It captures the snake's
				// GameObject, so the handler checks for null in case the snake was destroyed.
				new DraggableTaskPanel.DraggableItem(base.Panel, this.snakes[m].GetComponent<RectTransform>(), delegate
				{
					bool flag10 = gameObject == null;
					if (!flag10)
					{
						bool flag11 = this.stick.transform.localPosition.x > 0f;
						if (flag11)
						{
							Transform transform4 = gameObject.transform;
							Vector3 a2 = new Vector3(-0.8f, -0.5f, 0f);
							Vector3 localScale = ((this.snakes[0] != null) ? this.snakes[0].transform : gameObject.transform).localScale;
							// On grab the snake sits on the side opposite the stick, raised by 500
							// times the first snake's scale above 1. With scale 1 there is no
							// lift.
							transform4.localPosition = a2 + new Vector3(0f, 500f * (localScale.y - 1f));
						}
						else
						{
							Transform transform5 = gameObject.transform;
							Vector3 a3 = new Vector3(0.8f, -0.5f, 0f);
							Vector3 localScale2 = ((this.snakes[0] != null) ? this.snakes[0].transform : gameObject.transform).localScale;
							transform5.localPosition = a3 + new Vector3(0f, 500f * (localScale2.y - 1f));
						}
						this.stick.sprite = this.stickSprites[1];
						this.snakeGrabbed = true;
						AndroidRumble.Vibrate(0L, 255);
					}
				}, delegate
				{
					bool flag10 = gameObject == null;
					if (!flag10)
					{
						this.stick.sprite = this.stickSprites[0];
						// The poof is parented to the stick tip, fades and grows over 0.4s, and is
						// then destroyed.
						GameObject gameObject2 = Instantiate<GameObject>(this.poofPrefab, gameObject.transform.position, Quaternion.Euler(0f, 0f, UnityEngine.Random.Range(0, 360)), this.stickTip);
						AndroidRumble.Vibrate(50L, 255);
						Image componentInChildren = gameObject2.GetComponentInChildren<Image>();
						bool flag11 = componentInChildren != null;
						if (flag11)
						{
							Color color = componentInChildren.color;
							componentInChildren.transform.DOScale(3f, 0.4f);
							DOVirtual.Float(1f, 0f, 0.4f, delegate(float a)
							{
								color.a = a;
								componentInChildren.color = color;
							}).OnComplete(delegate
							{
								UnityEngine.Object.Destroy(gameObject2);
							});
						}
						else
						{
							UnityEngine.Object.Destroy(gameObject2);
						}
						gameObject.transform.localScale = Vector3.one * 2f;
						gameObject.GetComponent<Animator>().enabled = true;
						gameObject.GetComponent<Animator>().Play("Death_00");
						// After 500 ms the dead snake is destroyed on the captured sync context,
						// so Destroy runs on Unity's main thread.
						System.Threading.Tasks.Task.Delay(500).ContinueWith(delegate
						{
							UnityEngine.Object.Destroy(gameObject);
						}, TaskScheduler.FromCurrentSynchronizationContext());
						this.snakeGrabbed = false;
					}
				}, null, null, Array.Empty<Canvas>());
			}
		}
		bool showGamepadUI = GameManager.ShowGamepadUI;
		if (showGamepadUI)
		{
			foreach (GameObject gameObject2 in from x in this.snakes
			where x != null
			select x)
			{
				// This expects a DraggableItem component on each snake and releases it at once,
				// which kills every snake under gamepad UI.
				gameObject2.GetComponent<DraggableTaskPanel.DraggableItem>().ReleasedAction();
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
		// flag is local and starts false every frame, so the stop branches only catch a sound
		// started earlier in the same loop.
		bool flag = false;
		bool dragged = base.Panel.Dragged;
		if (dragged)
		{
			foreach (GameObject gameObject in from x in this.snakes
			where x != null
			select x)
			{
				// While grabbed, the snake is pulled 4.5% per frame toward X=0.8 on the side
				// opposite the stick. The swat sound plays within 0.15 units of that point.
				bool flag2 = this.stick.transform.localPosition.x > 0f && gameObject.transform.localPosition.x < 0f && this.snakeGrabbed;
				if (flag2)
				{
					gameObject.transform.localPosition = Vector3.MoveTowards(gameObject.transform.localPosition, new Vector3(0.8f, gameObject.transform.localPosition.y, 0f), Vector3.Distance(gameObject.transform.localPosition, new Vector3(0.8f, gameObject.transform.localPosition.y, 0f)) * 0.045f);
					float num = Vector3.Distance(new Vector3(gameObject.transform.localPosition.x, 0f, 0f), new Vector3(0.8f, 0f, 0f));
					bool flag3 = num <= 0.15f && !flag;
					if (flag3)
					{
						this.sfx.Play(0, false);
						flag = true;
						this.sfx.SetFloat(0, "Type", (float)RuntimeUtils.GetLabelIndex("Sound Model Enum", "swatAction"));
					}
					else
					{
						bool flag4 = num > 0.15f && flag;
						if (flag4)
						{
							this.sfx.Stop(0);
							flag = false;
						}
					}
				}
				else
				{
					bool flag5 = this.stick.transform.localPosition.x < 0f && gameObject.transform.localPosition.x > 0f && this.snakeGrabbed;
					if (flag5)
					{
						gameObject.transform.localPosition = Vector3.MoveTowards(gameObject.transform.localPosition, new Vector3(-0.8f, gameObject.transform.localPosition.y, 0f), Vector3.Distance(gameObject.transform.localPosition, new Vector3(-0.8f, gameObject.transform.localPosition.y, 0f)) * 0.045f);
						float num2 = Vector3.Distance(new Vector3(gameObject.transform.localPosition.x, 0f, 0f), new Vector3(-0.8f, 0f, 0f));
						bool flag6 = num2 <= 0.15f && !flag;
						if (flag6)
						{
							this.sfx.Play(0, false);
							flag = true;
							this.sfx.SetFloat(0, "Type", (float)RuntimeUtils.GetLabelIndex("Sound Model Enum", "swatAction"));
						}
						else
						{
							bool flag7 = num2 > 0.15f && flag;
							if (flag7)
							{
								this.sfx.Stop(0);
								flag = false;
							}
						}
					}
					else
					{
						bool flag8 = !this.snakeGrabbed;
						if (flag8)
						{
							bool reducedMotion = this.ReducedMotion;
							if (reducedMotion)
							{
								gameObject.transform.localPosition = new Vector3(0f, gameObject.transform.localPosition.y, 0f);
							}
							else
							{
								bool flag9 = gameObject.transform.localPosition.x != 0f;
								if (flag9)
								{
									bool flag10 = Mathf.Abs(gameObject.transform.localPosition.x) > 0.05f;
									if (flag10)
									{
										gameObject.transform.DOLocalMoveX(0f, 0.4f, false).SetEase(Ease.OutCubic);
									}
									else
									{
										gameObject.transform.DOLocalMoveX(0f, 0.15f, false).SetEase(Ease.OutCubic);
									}
								}
							}
							bool flag11 = flag;
							if (flag11)
							{
								this.sfx.Stop(0);
								flag = false;
							}
						}
					}
				}
			}
		}
		else
		{
			foreach (GameObject gameObject2 in from x in this.snakes
			where x != null
			select x)
			{
				bool reducedMotion2 = this.ReducedMotion;
				if (reducedMotion2)
				{
					gameObject2.transform.localPosition = new Vector3(0f, gameObject2.transform.localPosition.y, 0f);
				}
				else
				{
					bool flag12 = gameObject2.transform.localPosition.x != 0f;
					if (flag12)
					{
						gameObject2.transform.DOLocalMoveX(0f, 0.4f, false).SetEase(Ease.OutCubic);
					}
				}
				bool flag13 = flag;
				if (flag13)
				{
					this.sfx.Stop(0);
					flag = false;
				}
			}
		}
		// A destroyed snake compares equal to null in Unity, so the count drops as snakes die. An
		// empty array finishes at once.
		bool wasFinished = this.finished;
		this.finished = !(from x in this.snakes
		where x != null
		select x).Any<GameObject>();
		bool finished = this.finished && !wasFinished;
		if (finished)
		{
			this.CheckWin();
		}
	}

	private void CheckWin()
	{
		// Stops dragging and hides the stick and its children before the win, so no further input
		// reaches it.
		base.Panel.Dragged = false;
		base.Panel.Button.interactable = false;
		this.stick.GetComponent<Image>().enabled = false;
		Graphic[] componentsInChildren = this.stick.GetComponentsInChildren<Graphic>();
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			componentsInChildren[i].enabled = false;
		}
		this.stick.sprite = null;
		bool reducedMotion = this.ReducedMotion;
		if (reducedMotion)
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
			// The stick slides off toward whichever vertical edge it is nearer: -1500 when it is
			// below centre, +1500 otherwise.
			base.StartCoroutine(base.SlideUtensilAway(this.stick.rectTransform, new Vector3(0f, (this.stick.rectTransform.localPosition.y < 0f) ? (-1500f) : 1500f, 0f), delegate
			{
				base.Win(true);
			}));
		}
	}
}
