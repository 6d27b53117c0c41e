/*
 * Runs an archery task in which a slider sweeps down a meter and a timed press fires the bow.
 * Update restarts the sweep whenever no slider tween runs and calls PushButton as the current mode
 * dictates. It also lets the crosshair target follow the mouse while drawing, and after a shot's
 * apple animation ends it rolls a new mode and resets the meter. PushButton judges a hit from the
 * slider's distance to the target zone and the time since the sweep began, then runs the hit, miss
 * or mode 2 path through the bow and arrow animators. Releasing the DraggableItem on sliderTarget
 * also calls PushButton.
 */
using Managers.GameManagers;
using System;
using System.Threading.Tasks;
using DG.Tweening;
using FMODUnity;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.UI;

public class ShootArrow : DraggableTaskPanel
{
	[SerializeField]
	private GameObject sliderTarget;

	[SerializeField]
	private GameObject sliderMeter;

	[SerializeField]
	private GameObject slider;

	[SerializeField]
	private Image button;

	[SerializeField]
	private Sprite[] buttonSprites;

	[SerializeField]
	private GameObject target;

	[SerializeField]
	private Animator bowAnimator;

	[SerializeField]
	private Animator appleAnimator;

	[SerializeField]
	private Animator missedArrowAnimator;

	[SerializeField]
	private SfxGroup sfx;

	private int mode;

	private bool arrowShot;

	private bool missSoundPlayed;

	private bool mouseWasInside;

	private float crosshairTime;

	private bool drawingBow;

	private float sliderTargetHeight;

	private int drawingHash;

	private int emptyHash;

	private int aimLoopHash;

	private int releaseArrowHash;

	private int hitWithArrowHash;

	private int resetHash;

	protected override void OnEnable()
	{
		if (GameManager.Instance != null && GameManager.Instance.soundManager != null)
		{
			SoundManager.GetInstance().PlaySound(99);
		}
		base.OnEnable();
		if (this.ReducedMotion)
		{
			this.sliderTarget.transform.SetParent(this.sliderTarget.transform.parent.parent);
		}
		else
		{
			// sliderTargetHeight is the meter height less 10 and enters every threshold
			// calculation; under reduced motion it stays 0 and sliderTarget moves up to its
			// grandparent instead.
			this.sliderTargetHeight = this.sliderMeter.GetComponent<RectTransform>().sizeDelta.y - 10f;
		}
		// The item is not stored; dropping sliderTarget turns off the target's collider, hides the
		// button and runs PushButton.
		DraggableTaskPanel.DraggableItem draggableItem = new DraggableTaskPanel.DraggableItem(base.Panel, this.sliderTarget.GetComponent<RectTransform>(), null, delegate
		{
			this.target.GetComponent<Collider2D>().enabled = false;
			this.button.enabled = false;
			this.button.sprite = this.buttonSprites[0];
			this.PushButton();
		}, null, null, Array.Empty<Canvas>());
	}

	private void OnDisable()
	{
		if (GameManager.Instance != null && GameManager.Instance.soundManager != null)
		{
			SoundManager.GetInstance().StopSound(99);
		}
		// Killing the slider's tweens stops a sweep from running on while the panel is off.
		this.slider.GetComponent<RectTransform>().DOKill(false);
	}

	private void Update()
	{
		// This compares the direction from the point (x, 0, z) to the missed arrow with straight
		// up. For example, any arrow above Y=0 sits within 0.05 of up and plays the miss sound
		// once per shot while arrowShot is true.
		if (this.arrowShot && !this.missSoundPlayed && Vector3.Distance((this.missedArrowAnimator.transform.position - new Vector3(this.missedArrowAnimator.transform.position.x, 0f, this.missedArrowAnimator.transform.position.z)).normalized, Vector3.up) <= 0.05f)
		{
			this.sfx.SetEvent(1, RuntimeUtils.GetLabelIndex("Sound Model Enum", "bow-arrow-miss-vol2"));
			this.sfx.Play(1, true);
			this.missSoundPlayed = true;
		}
		// threshold is the target zone's bottom edge plus sliderTargetHeight, so a target at y=50
		// with height 40 and a 300-high meter gives 50-20+290=320. When sliderLevel (the slider y
		// minus the meter height) drops below it, tweens keyed to this panel are killed.
		float sliderLevel = this.slider.GetComponent<RectTransform>().anchoredPosition.y - this.sliderMeter.GetComponent<RectTransform>().sizeDelta.y;
		float threshold = this.sliderTarget.GetComponent<RectTransform>().anchoredPosition.y - this.sliderTarget.GetComponent<RectTransform>().sizeDelta.y / 2f + this.sliderTargetHeight;
		// A fresh sweep starts whenever the slider has no tween, and crosshairTime records that
		// moment for PushButton's 0.125s window. The sweep takes the slider linearly to
		// -meterHeight over 2s, with the target trailing half a meter height below; under reduced
		// motion nothing tweens, so crosshairTime is renewed every frame.
		if (!DOTween.IsTweening(this.slider.GetComponent<RectTransform>(), false))
		{
			this.crosshairTime = Time.time;
			if (this.ReducedMotion)
			{
				this.slider.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, this.slider.GetComponent<RectTransform>().anchoredPosition.y);
				this.target.transform.localPosition = this.slider.transform.localPosition - new Vector3(0f, this.sliderMeter.GetComponent<RectTransform>().sizeDelta.y / 2f, 0f);
			}
			else
			{
				this.slider.GetComponent<RectTransform>().DOAnchorPosY(-this.sliderMeter.GetComponent<RectTransform>().sizeDelta.y, 2f, false).SetEase(Ease.Linear).OnUpdate(delegate
				{
					this.target.transform.localPosition = this.slider.transform.localPosition - new Vector3(0f, this.sliderMeter.GetComponent<RectTransform>().sizeDelta.y / 2f, 0f);
				});
			}
		}
		if (sliderLevel < threshold)
		{
			DOTween.Kill(this, false);
		}
		// Mode 0 or 3 fires on a click inside the frame. Mode 1 fires when the mouse enters
		// the frame, and mode 2 fires when it leaves.
		bool mouseInside = this.IsMouseInsideRect(this.mainFrame);
		if ((this.mode == 0 || this.mode == 3) && Input.GetMouseButtonDown(0) && this.IsMouseInsideRect(this.mainFrame))
		{
			this.PushButton();
			this.target.GetComponent<Collider2D>().enabled = false;
		}
		else
		{
			if (this.mode == 1 && mouseInside && !this.mouseWasInside)
			{
				this.PushButton();
				this.target.GetComponent<Collider2D>().enabled = false;
			}
			else
			{
				if (this.mode == 2 && !mouseInside && this.mouseWasInside)
				{
					this.PushButton();
					this.target.GetComponent<Collider2D>().enabled = false;
				}
			}
		}
		this.mouseWasInside = mouseInside;
		// Releasing the mouse while drawing switches the bow to its aim loop.
		if (this.drawingBow && Input.GetMouseButtonUp(0))
		{
			this.drawingBow = false;
			this.bowAnimator.Play(this.aimLoopHash);
		}
		if (this.drawingBow)
		{
			if (!this.ReducedMotion)
			{
				this.target.transform.position = InputHandler.MousePosition + new Vector3(0f, 0f, -this.target.transform.position.z + this.target.GetComponent<RectTransform>().position.z);
			}
			// The local position is clamped to x -200..200 and y -200..170, then divided by 2.5,
			// so x=300 ends at 80 and y=-250 at -80. Under reduced motion it is not refreshed from
			// the mouse, so the division compounds frame by frame.
			this.target.transform.localPosition = new Vector3(((this.target.transform.localPosition.x > 200f) ? 200f : ((this.target.transform.localPosition.x < -200f) ? -200f : this.target.transform.localPosition.x)) / 2.5f, ((this.target.transform.localPosition.y > 170f) ? 170f : ((this.target.transform.localPosition.y < -200f) ? -200f : this.target.transform.localPosition.y)) / 2.5f, this.target.transform.localPosition.z);
		}
		// A shot is over once the apple animator's last clip on layer 0 is StopAppleMotion and its
		// normalized time has passed 1.
		if (this.arrowShot && this.appleAnimator.GetCurrentAnimatorClipInfo(0)[this.appleAnimator.GetCurrentAnimatorClipInfo(0).Length - 1].clip.name.Contains("StopAppleMotion") && this.appleAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1f)
		{
			this.arrowShot = false;
			// Integer Random.Range(0, 4) picks the next mode, from 0 to 3.
			this.mode = UnityEngine.Random.Range(0, 4);
			Sequence sequence = DOTween.Sequence();
			if (this.ReducedMotion)
			{
				this.target.transform.position = this.slider.transform.position;
				this.target.transform.localPosition = new Vector3(this.target.transform.localPosition.x, this.slider.transform.localPosition.y - this.sliderMeter.GetComponent<RectTransform>().sizeDelta.y / 2f, this.target.transform.localPosition.z);
			}
			else
			{
				sequence.Append(this.target.transform.DOMove(this.slider.transform.position, 0.4f, false));
				sequence.Join(this.target.transform.DOLocalMoveY(this.slider.transform.localPosition.y - this.sliderMeter.GetComponent<RectTransform>().sizeDelta.y / 2f, 0.4f, false));
			}
			// After the target returns to the slider, its collider and button sprite 1 come back.
			// The meter dips 150 units and returns to its rounded y, moves just after sliderTarget
			// in sibling order, and the slider goes to the meter's top; only then is the button
			// re-enabled and the bow reset to empty.
			sequence.OnComplete(delegate
			{
				this.target.GetComponent<Collider2D>().enabled = true;
				this.button.sprite = this.buttonSprites[1];
				Sequence sequence2 = DOTween.Sequence();
				if (this.ReducedMotion)
				{
					this.sliderMeter.transform.localPosition = this.slider.transform.localPosition - new Vector3(0f, 150f, 0f);
					this.sliderMeter.transform.SetSiblingIndex(this.sliderTarget.transform.GetSiblingIndex() + 1);
					this.slider.transform.localPosition = this.sliderMeter.transform.localPosition + new Vector3(0f, this.sliderMeter.GetComponent<RectTransform>().sizeDelta.y, 0f);
				}
				else
				{
					float y = this.sliderMeter.transform.localPosition.y;
					sequence2.Append(this.sliderMeter.transform.DOLocalMoveY(y - 150f, 0.4f, false));
					sequence2.AppendCallback(delegate
					{
						this.sliderMeter.transform.DOLocalMoveY(Mathf.Round(y), 0.4f, false);
						this.sliderMeter.transform.SetSiblingIndex(this.sliderTarget.transform.GetSiblingIndex() + 1);
						this.slider.transform.DOLocalMoveY(this.sliderMeter.transform.localPosition.y + this.sliderMeter.GetComponent<RectTransform>().sizeDelta.y, 0.4f, false);
					});
				}
				sequence2.OnComplete(delegate
				{
					this.button.enabled = true;
					this.drawingBow = false;
					this.bowAnimator.Play(this.emptyHash);
					this.button.sprite = this.buttonSprites[0];
				});
			});
		}
		else
		{
			// Outside mode 0, and in mode 3 only while not drawing, the missed-arrow animator is
			// reset and re-armed with Prepare once its state finishes or a Prepare clip is
			// current.
			if (this.mode != 0 && ((this.mode == 3 && !this.drawingBow) || this.mode != 3) && (this.missedArrowAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f || this.missedArrowAnimator.GetCurrentAnimatorClipInfo(0)[this.missedArrowAnimator.GetCurrentAnimatorClipInfo(0).Length - 1].clip.name.Contains("Prepare")))
			{
				this.missedArrowAnimator.Play(this.resetHash);
				this.missedArrowAnimator.SetTrigger("Prepare");
			}
		}
	}

	private void PushButton()
	{
		DOTween.Kill(this.slider.GetComponent<RectTransform>(), false);
		// A press counts as on target within 15 units of the threshold edge, and only within
		// 0.125s of the sweep start unless the mode is 3; for example, 305 against 320 is in
		// range.
		if (Mathf.Abs(this.slider.GetComponent<RectTransform>().anchoredPosition.y - (this.sliderTarget.GetComponent<RectTransform>().anchoredPosition.y - this.sliderTarget.GetComponent<RectTransform>().sizeDelta.y / 2f + this.sliderTargetHeight)) <= 15f)
		{
			if (Time.time - this.crosshairTime <= 0.125f || this.mode == 3)
			{
				// A hit stops the miss sound on slot 1 and plays the hit event on slot 0; the
				// method returns afterwards, so the final DOComplete runs only after a miss.
				this.sfx.Stop(1);
				this.sfx.SetEvent(0, RuntimeUtils.GetLabelIndex("Sound Model Enum", "bow-arrow-hit"));
				this.sfx.Play(0, true);
				if (this.ReducedMotion)
				{
					this.sliderTarget.transform.SetParent(this.sliderTarget.transform.parent.parent);
					base.Win(true);
				}
				else
				{
					Sequence sequence = DOTween.Sequence();
					sequence.Append(this.sliderTarget.transform.DOScale(1.1f, 0.2f));
					sequence.Append(this.sliderTarget.transform.DOScale(0f, 0.4f));
					// With motion, sliderTarget pops to 1.1 and shrinks to 0, then the bow's Fire
					// trigger is set, and through WaitForAnimation on that state the apple plays
					// its hit state and Win runs.
					sequence.AppendCallback(delegate
					{
						this.bowAnimator.SetTrigger("Fire");
						base.StartCoroutine(base.WaitForAnimation(this.bowAnimator, "Fire", delegate
						{
							this.appleAnimator.Play(this.hitWithArrowHash);
							DOVirtual.DelayedCall(0.05f, delegate
							{
								this.appleAnimator.speed = 1f;
							}, false);
							this.appleAnimator.speed = 1f;
							base.Win(true);
						}));
					});
				}
				return;
			}
		}
		DOTween.Kill(this.sliderTarget.transform, false);
		this.sliderTarget.transform.localScale = Vector3.one;
		// A miss outside mode 2 fires the missed arrow after the bow's Fire state and arms the
		// one-time miss sound in Update; under reduced motion it goes straight to Win.
		if (this.mode != 2)
		{
			if (this.ReducedMotion)
			{
				this.sfx.SetEvent(0, RuntimeUtils.GetLabelIndex("Sound Model Enum", "bow-arrow-miss-vol2"));
				this.sfx.Play(0, true);
				this.sliderTarget.transform.SetParent(this.sliderTarget.transform.parent.parent);
				this.button.enabled = true;
				this.bowAnimator.Play(this.emptyHash);
				base.Win(true);
				return;
			}
			base.StartCoroutine(base.WaitForAnimation(this.bowAnimator, "Fire", delegate
			{
				this.missedArrowAnimator.GetComponentInChildren<Image>().GetComponent<Animator>().speed = 1f;
				this.missedArrowAnimator.SetTrigger("Fire");
				this.arrowShot = true;
				this.missSoundPlayed = false;
			}));
		}
		else
		{
			// Mode 2 instead plays particle effect 2 on a child anchor of sliderTarget and hides
			// the target at scale 0, then fires the missed arrow with its child animator at speed
			// 1000.
			RectTransform effectAnchor = new GameObject
			{
				transform = 
				{
					parent = this.sliderTarget.transform,
					localScale = Vector3.one,
					localRotation = Quaternion.identity,
					localPosition = Vector3.zero
				}
			}.AddComponent<RectTransform>();
			effectAnchor.pivot = new Vector2(0.5f, 0.5f);
			effectAnchor.anchorMin = new Vector2(0.5f, 0.5f);
			effectAnchor.anchorMax = new Vector2(0.5f, 0.5f);
			effectAnchor.sizeDelta = new Vector2(150f, 150f);
			effectAnchor.gameObject.AddComponent<LayoutElement>().ignoreLayout = true;
			ParticleSystem particles = base.EffectsHandler.PlayEffect(2, effectAnchor, false);
			this.sliderTarget.transform.localScale = Vector3.zero;
			if (this.ReducedMotion)
			{
				SoundManager.GetInstance();
				this.sfx.PlayClip(RuntimeUtils.GetLabelIndex("Sound Model Enum", "bow-arrow-miss-vol2"));
				this.sliderTarget.transform.SetParent(this.sliderTarget.transform.parent.parent);
				this.button.enabled = true;
				this.bowAnimator.Play(this.emptyHash);
				base.Win(true);
				return;
			}
			base.StartCoroutine(base.WaitForAnimation(this.bowAnimator, "Fire", delegate
			{
				this.bowAnimator.SetTrigger("Respond");
				this.sliderTarget.transform.SetParent(this.sliderTarget.transform.parent.parent);
				particles.Stop();
				this.button.enabled = true;
				this.bowAnimator.Play(this.emptyHash);
				this.missedArrowAnimator.GetComponentInChildren<Image>().GetComponent<Animator>().speed = 1000f;
				this.missedArrowAnimator.SetTrigger("Fire");
				this.button.sprite = this.buttonSprites[0];
			}));
			// After 2s, on the captured synchronization context, the particles stop and the anchor
			// object is destroyed.
			System.Threading.Tasks.Task.Delay(2000).ContinueWith(delegate
			{
				if (particles.gameObject != null)
				{
					particles.Stop();
					UnityEngine.Object.Destroy(effectAnchor.gameObject);
				}
			}, TaskScheduler.FromCurrentSynchronizationContext());
		}
		// DOComplete finishes any slider tween still registered, with its callbacks.
		this.slider.GetComponent<RectTransform>().DOComplete(true);
	}

	private bool IsMouseInsideRect(RectTransform rect)
	{
		Vector2 halfSize = rect.sizeDelta / 2f;
		Vector2 center = Vector2.zero;
		if (rect != null && rect.parent != null)
		{
			// This needs a Canvas on the rect's parent. The centre is the canvas pixel size scaled
			// by anchorMin plus the local position, and the box is sizeDelta around it, so a
			// 1920x1080 canvas, anchorMin 0.5 and a 400x300 rect at the origin cover x 760..1160
			// and y 390..690.
			center = new Vector2(rect.parent.GetComponent<Canvas>().pixelRect.width * rect.anchorMin.x + rect.localPosition.x, rect.parent.GetComponent<Canvas>().pixelRect.height * rect.anchorMin.y + rect.localPosition.y);
		}
		return new Rect(center - halfSize, halfSize * 2f).Contains(InputHandler.MousePosition);
	}

	private void FireArrow()
	{
		// FireArrow arms the same miss-sound check as a miss, and plays the missed arrow at speed
		// 2.5 with its child animator at 1.
		this.arrowShot = true;
		this.missSoundPlayed = false;
		this.missedArrowAnimator.speed = 2.5f;
		this.appleAnimator.speed = 1f;
		this.missedArrowAnimator.GetComponentInChildren<Image>().GetComponent<Animator>().speed = 1f;
		this.missedArrowAnimator.SetTrigger("Fire");
	}
}
