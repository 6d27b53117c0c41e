/*
 * Runs a tooth-brushing task in which the player drags a brush over a row of tooth images while
 * the panel tracks whether every tooth sprite counts as clean. Awake wraps the brush in a
 * DraggableItem whose pick-up and drop callbacks switch the canvas sorting, save or restore the
 * brush position and scale the brush. OnEnable deals out dirty and cavity sprites, Update pulls
 * the held brush toward teeth at a similar height and runs the brushing animation and sound while
 * it is close, and CheckWin plays a sparkle pass over clean teeth before calling Win.
 */
using Managers.GameManagers;
using System;
using System.Linq;
using DG.Tweening;
using static GamepadCursor;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public partial class BrushTeeth : DraggableTaskPanel, IGamepadCursor
{
	[SerializeField]
	private GameObject broom;

	[SerializeField]
	private Image[] teeth;

	[SerializeField]
	private RectTransform broomTrigger;

	[SerializeField]
	private SfxGroup sfx;

	private DraggableTaskPanel.DraggableItem broomItem;

	private bool brushOnTooth;

	private Vector3 broomLocal;

	protected override void Awake()
	{
		base.Awake();
		// broomLocal is saved on pick-up and written back on drop, so the brush returns to where
		// it was grabbed rather than to its scene position.
		this.broomItem = new DraggableTaskPanel.DraggableItem(base.Panel, this.broom.GetComponent<RectTransform>(), delegate
		{
			// While the brush is held, the panel canvas sorts on its own layer and order; the drop
			// callback turns the override off again.
			this.canvas.overrideSorting = true;
			this.canvas.sortingLayerName = "TaskComponents";
			this.canvas.sortingOrder = 802;
			AndroidRumble.Vibrate(50L, 255);
			this.broomLocal = this.broom.transform.localPosition;
			this.ChangeBroomState(true);
		}, delegate
		{
			this.canvas.overrideSorting = false;
			AndroidRumble.Vibrate(50L, 255);
			this.broom.transform.localPosition = this.broomLocal;
			this.ChangeBroomState(false);
		}, this.broomTrigger, null, new Canvas[]
		{
			base.Panel.Button.canvas,
			base.TabletPanel.canvas,
			this.canvas
		});
	}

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
		// Random.Range with ints excludes the upper bound, so 35 to 40 teeth get the dirty sprite,
		// and the next loop fills up to index 76 in total: with dirtyCount 38, indices 38 to 75
		// get Cavity1 and any from 76 on get Cavity2.
		int dirtyCount = UnityEngine.Random.Range(35, 41);
		int index = 0;
		while (index < this.teeth.Length && index < dirtyCount)
		{
			this.teeth[index].sprite = Resources.Load<Sprite>("Teeth/Dirty").texture.ConvertToSprite();
			index++;
		}
		int firstCavityCount = 76 - dirtyCount;
		while (index < this.teeth.Length && index < dirtyCount + firstCavityCount)
		{
			this.teeth[index].sprite = Resources.Load<Sprite>("Teeth/Cavity1").texture.ConvertToSprite();
			index++;
		}
		while (index < this.teeth.Length)
		{
			this.teeth[index].sprite = Resources.Load<Sprite>("Teeth/Cavity2").texture.ConvertToSprite();
			index++;
		}
		this.teeth.Shuffle<Image>();
		if (base.Panel.GamepadCursor != null)
		{
			base.Panel.Button.interactable = false;
		}
	}

	private void OnDisable()
	{
		if (GameManager.Instance != null && GameManager.Instance.soundManager != null)
		{
			SoundManager.GetInstance().StopSound(99);
		}
	}

	public void ChangeBroomState(bool pickedUp)
	{
		// Reduced motion sets the scale at once; otherwise the brush grows to 1.15 in 0.2s with an
		// overshoot, or shrinks back to 1 in 0.4s.
		if (this.ReducedMotion)
		{
			this.broom.transform.localScale = (pickedUp ? (Vector3.one * 1.15f) : Vector3.one);
		}
		else
		{
			this.broom.transform.DOScale(pickedUp ? (Vector3.one * 1.15f) : Vector3.one, pickedUp ? 0.2f : 0.4f).SetEase(pickedUp ? Ease.OutBack : Ease.OutCubic);
		}
	}

	private void Update()
	{
		// Under reduced motion the brush is pinned to its saved position and never counts as
		// touching a tooth, so only the finished check runs.
		if (this.ReducedMotion)
		{
			this.broom.transform.localPosition = this.broomLocal;
			this.brushOnTooth = false;
			this.finished = (from x in this.teeth
			where x != null
			select x).All((Image x) => x.sprite.name.Contains("clean"));
		}
		else
		{
			if (base.Panel.Dragged)
			{
				float nearest = float.MaxValue;
				foreach (Image image in this.teeth)
				{
					if (!(image == null))
					{
						// Only y coordinates are compared, and each tooth within 0.35 pulls the
						// brush 5% of the remaining distance toward itself, so several nearby
						// teeth can tug it in one frame.
						if (Vector3.Distance(new Vector3(0f, image.transform.position.y, 0f), new Vector3(0f, this.broom.transform.position.y, 0f)) <= 0.35f)
						{
							this.broom.transform.position = Vector3.MoveTowards(this.broom.transform.position, image.transform.position, Vector3.Distance(this.broom.transform.position, image.transform.position) * 0.05f);
						}
						nearest = Mathf.Min(nearest, Vector3.Distance(new Vector3(0f, image.transform.position.y, 0f), new Vector3(0f, this.broom.transform.position.y, 0f)));
					}
				}
				// The animator speed changes only when brushOnTooth flips: within 0.25 vertically
				// the brushing animation runs at speed 1, and beyond that it freezes at 0.
				if (nearest <= 0.25f && !this.brushOnTooth)
				{
					this.broom.GetComponentInChildren<Animator>().speed = 1f;
					this.brushOnTooth = true;
				}
				else
				{
					if (nearest > 0.25f && this.brushOnTooth)
					{
						this.broom.GetComponentInChildren<Animator>().speed = 0f;
						this.brushOnTooth = false;
					}
				}
			}
			else
			{
				this.broom.transform.DOLocalMove(this.broomLocal, 0.4f, false).SetEase(Ease.OutCubic);
				this.brushOnTooth = false;
			}
			// Sound slot 0 is started only if it is not already playing, so it lasts as long as
			// contact does.
			if (this.brushOnTooth)
			{
				if (!this.sfx.IsPlaying(0))
				{
					this.sfx.Play(0, false);
				}
			}
			else
			{
				this.sfx.Stop(0);
			}
			// Null entries are skipped, and an array with no remaining entries makes All return
			// true.
			this.finished = (from x in this.teeth
			where x != null
			select x).All((Image x) => x.sprite.name.Contains("clean"));
		}
	}

	private void CheckWin()
	{
		if (this.ReducedMotion)
		{
			base.Win(true);
		}
		else
		{
			base.Panel.Button.interactable = false;
			Sequence sequence = DOTween.Sequence();
			foreach (Image image in from x in this.teeth
			where x != null && x.sprite.name.Contains("clean")
			select x)
			{
				// Each clean tooth gets a child anchor that is centred, sized like the tooth and
				// ignored by layout, to host particle effect 2.
				RectTransform sparkleAnchor = new GameObject
				{
					transform = 
					{
						parent = image.transform,
						localScale = Vector3.one,
						localRotation = Quaternion.identity,
						localPosition = Vector3.zero
					}
				}.AddComponent<RectTransform>();
				sparkleAnchor.pivot = new Vector2(0.5f, 0.5f);
				sparkleAnchor.anchorMin = new Vector2(0.5f, 0.5f);
				sparkleAnchor.anchorMax = new Vector2(0.5f, 0.5f);
				sparkleAnchor.sizeDelta = new Vector2(150f, 150f);
				sparkleAnchor.sizeDelta = image.rectTransform.sizeDelta;
				sparkleAnchor.gameObject.AddComponent<LayoutElement>().ignoreLayout = true;
				ParticleSystem particles = base.EffectsHandler.PlayEffect(2, sparkleAnchor, false);
				// All tooth scale-ups are joined into one sequence so they run together; each one
				// resets its tooth to scale 1 and stops its particles, and Win runs when the
				// sequence ends.
				sequence.Join(image.transform.DOScale(Vector3.one * 1.25f, 0.5f).OnComplete(delegate
				{
					if (particles != null)
					{
						particles.Stop();
					}
					image.transform.localScale = Vector3.one;
				}));
			}
			sequence.OnComplete(delegate
			{
				base.Win(true);
			});
		}
	}

	public void OnGamepadConnected()
	{
	}

	public void OnGamepadDisconnected(bool closingPanel)
	{
		// The button becomes interactive again when the panel is closing or a different game is
		// current.
		base.Panel.Button.interactable = (closingPanel || !base.CurrentGame.Equals(Games.BrushTeeth));
	}
}
