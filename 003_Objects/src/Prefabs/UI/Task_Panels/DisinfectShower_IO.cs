/*
 * Runs a spray task in which a gamepad-driven handle is steered across a panel and held over
 * targets to fade out nearby dirt piles. Update maps the input handler's drag guide to a clamped
 * handle position each frame, while FixedUpdate clears and re-sets the per-target gettingSprayed
 * flags by distance from the handle. Update then reads the active target's flag to call Spray,
 * which stamps startTime and sets spraying so later Updates fade piles over 1.67 seconds of
 * unscaled time. SetActiveTarget and ReleaseActiveTarget choose or drop the target and move the
 * bottle and handle.
 */
using System;
using Handlers.GameHandlers;
using Prefabs.UI.Task_Panels.Common;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Prefabs.UI.Task_Panels
{
	public class DisinfectShower_IO : TaskPanel
	{
		[SerializeField]
		private GameObject bottle;

		[SerializeField]
		private GameObject handle;

		[SerializeField]
		private Sprite[] bottleImages;

		[SerializeField]
		private GameObject[] dirtPiles;

		[SerializeField]
		private GameObject[] targets;

		[SerializeField]
		private AudioClip[] sfx;

		[SerializeField]
		private GamepadCursor gamepadCursor;

		private Image bottleImage;

		private Image handleImage;

		private Image[] dirtPileImages;

		private Animator bottleAnim;

		[SerializeField]
		private Canvas canvas;

		[SerializeField]
		private float padding;

		[SerializeField]
		private RectTransform mainFrame;

		private float posX;

		private float posY;

		private RectTransform dragItemRct;

		/// <summary>
		/// The target being sprayed, set by SetActiveTarget from the parent of the clicked dirt
		/// object and cleared when a spray ends, stops or is released.
		/// </summary>
		private GameObject activeTarget;

		/// <summary>
		/// One flag per target slot, cleared at the start of every FixedUpdate pass and set again
		/// only for the active target while the handle is within 150 units of it; Update turns a
		/// set flag into a call to Spray.
		/// </summary>
		private bool[] gettingSprayed;

		private float[] dirtPileAlphas;

		private float startTime;

		private float duration;

		private float progress;

		private bool spraying;

		/// <summary>
		/// The handle's anchored position at startup, restored in OnDisable and used by
		/// ReleaseActiveTarget to put the bottle back.
		/// </summary>
		private Vector2 defaultPos;

		/// <summary>The camera the panel's canvas is drawn with.</summary>
		private Camera CanvasCamera => canvas != null ? canvas.worldCamera : null;

		/// <summary>The handle shows the bottle sprite of the mode: 0 plain, 1 spraying (over a target).</summary>
		private void SetCursorMode(int mode)
		{
			if (handleImage != null && mode >= 0 && mode < bottleImages.Length)
				handleImage.sprite = bottleImages[mode];
		}

		/// <summary>
		/// Caches the components of the serialized objects; OnEnable repeats each lookup only where
		/// a field is still null, so the panel works whichever of the two runs first.
		/// </summary>
		private void Start()
		{
			this.bottleImage = bottle.GetComponent<Image>();
			handleImage = handle.GetComponent<Image>();
			this.dirtPileImages = new Image[dirtPiles.Length];
			for (int i = 0; i < dirtPiles.Length; i++)
			{
				dirtPileImages[i] = dirtPiles[i].GetComponent<Image>();
			}
			this.bottleAnim = bottle.GetComponent<Animator>();
			this.dragItemRct = handle.GetComponent<RectTransform>();
			this.defaultPos = dragItemRct.anchoredPosition;
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			if (bottleImage == null)
			{
				bottleImage = bottle.GetComponent<Image>();
			}
			if (handleImage == null)
			{
				handleImage = handle.GetComponent<Image>();
			}
			if (dirtPileImages == null)
			{
				dirtPileImages = new Image[dirtPiles.Length];
				for (int i = 0; i < dirtPiles.Length; i++)
				{
					dirtPileImages[i] = dirtPiles[i].GetComponent<Image>();
				}
			}
			if (bottleAnim == null)
			{
				bottleAnim = bottle.GetComponent<Animator>();
			}
			if (dragItemRct == null)
			{
				dragItemRct = handle.GetComponent<RectTransform>();
				defaultPos = dragItemRct.anchoredPosition;
			}
			tag = "Shower";
			// Both arrays are fixed at 8 slots, and targets index into them by position.
			if (gettingSprayed == null || gettingSprayed.Length != 8)
			{
				gettingSprayed = new bool[8];
			}
			if (dirtPileAlphas == null || dirtPileAlphas.Length != 8)
			{
				dirtPileAlphas = new float[8];
			}
			// Clearing the target means a reopened panel starts with nothing held.
			activeTarget = null;
		}

		private void OnDisable()
		{
			// The handle goes back to its place, and the panel's cursor goes.
			if (dragItemRct != null)
				dragItemRct.anchoredPosition = defaultPos;
			GamepadCursor.Disable(this);
		}

		private void Update()
		{
			float positionX = GameHandler.Instance.InputHandler.TaskPanelDragGuide.positionX;
			float positionY = GameHandler.Instance.InputHandler.TaskPanelDragGuide.positionY;
			// The drag guide runs from -1 to 1 on each axis and is mapped to 0 to 1 here; for
			// example -1 gives 0, 0 gives 0.5 and 1 gives 1.
			float guideX = (positionX + 1f) / 2f;
			float guideY = (positionY + 1f) / 2f;
			// The fractions are scaled by the canvas pixel size, less 20 on width, into a screen
			// point; on a 1920 by 1080 canvas a centred guide gives (950, 540), which ClampedDrag
			// turns into a panel-local position.
			dragItemRct.anchoredPosition = ClampedDrag(new Vector2(canvas.pixelRect.width - 20, canvas.pixelRect.height) * new Vector3(guideX, guideY, 1f));
			if (handle == null || dragItemRct == null || handleImage == null || targets == null)
			{
				return;
			}
			// Within 120 units of the active target the handle shows the spraying sprite,
			// otherwise the plain one.
			if (activeTarget != null && dragItemRct != null && activeTarget.transform != null)
			{
				if (Vector2.Distance(dragItemRct.anchoredPosition, activeTarget.GetComponent<RectTransform>().anchoredPosition) < 120f)
				{
					SetCursorMode(1);
				}
				else
				{
					SetCursorMode(0);
				}
			}
			if (spraying)
			{
				duration = 1.67f;
				progress = (Time.unscaledTime - startTime) / duration;
				// The extra frame's worth of progress lets the Update that crosses 1 still run the
				// fade once, where the alpha clamps to 0 and the pile is hidden, before the else
				// branch ends the spray.
				if (progress < 1f + Time.unscaledDeltaTime / duration)
				{
					for (int i = 0; i < dirtPiles.Length; i++)
					{
						// The held target itself is skipped, so only dirt piles other than the
						// active target fade.
						if (!(activeTarget == dirtPiles[i]))
						{
							if (Vector2.Distance(handle.GetComponent<RectTransform>().anchoredPosition, dirtPiles[i].GetComponent<RectTransform>().anchoredPosition) < 150f)
							{
								if (dirtPileImages[i] != null)
								{
									// Alpha starts at 1 and falls with progress, so a pile within
									// 150 units reaches 0 and vanishes by the end of one spray.
									dirtPileImages[i].color = new Color(dirtPileImages[i].color.r, dirtPileImages[i].color.g, dirtPileImages[i].color.b, Mathf.Max(0f, 1f - progress));
									if (dirtPileImages[i].color.a <= 0f)
									{
										dirtPileImages[i].gameObject.SetActive(false);
										audioSource.PlayOneShot(sfx[0]);
										activeTarget = null;
										spraying = false;
									}
								}
								else
								{
									dirtPileImages[i] = dirtPiles[i].GetComponent<Image>();
								}
							}
						}
					}
				}
				else
				{
					// Time ran out without a pile reaching zero alpha, so the bottle is hidden and
					// the spray ends with the same sound.
					bottleImage.color = new Color(bottleImage.color.r, bottleImage.color.g, bottleImage.color.b, 0f);
					audioSource.PlayOneShot(sfx[0]);
					activeTarget = null;
					spraying = false;
				}
			}
			// Only the active target's slot acts here; if its flag is set a spray starts unless
			// one is running, and the method returns so the sprite is not reset to plain on the
			// same frame.
			for (int j = 0; j < targets.Length; j++)
			{
				if (!(activeTarget != targets[j]))
				{
					if (gettingSprayed[j])
					{
						if (!spraying)
						{
							handleImage.sprite = bottleImages[1];
							Spray();
						}
						return;
					}
					handleImage.sprite = bottleImages[0];
				}
			}
		}

		private void FixedUpdate()
		{
			if (handle == null || dragItemRct == null || handleImage == null || targets == null)
			{
				return;
			}
			// The loop stops at the shorter of the targets array and the flags array.
			for (int i = 0; i < targets.Length && i < gettingSprayed.Length; i++)
			{
				if (gettingSprayed[i])
				{
					gettingSprayed[i] = false;
				}
				if (handleImage.sprite == null)
				{
					continue;
				}
				if (handleImage.sprite == bottleImages[0] || handleImage.sprite == bottleImages[1])
				{
					if (activeTarget == targets[i])
					{
						// Child 0 of the active target is hidden while it is held, and
						// shown again below when the loop is not skipped.
						targets[i].transform.GetChild(0).gameObject.SetActive(false);
						// Beyond 150 units the loop skips the re-show at the end, so child 0 stays
						// hidden while the handle is away from the held target.
						if (!(Vector2.Distance(handle.GetComponent<RectTransform>().anchoredPosition, targets[i].GetComponent<RectTransform>().anchoredPosition) < 150f))
						{
							continue;
						}
						if (gettingSprayed != null && gettingSprayed.Length > i)
						{
							gettingSprayed[i] = true;
						}
						else
						{
							Debug.Log("gettingSprayed not initialized");
						}
					}
				}
				targets[i].transform.GetChild(0).gameObject.SetActive(true);
			}
		}

		/// <summary>
		/// Completes the panel only when no target flag is set and no dirt pile image is still
		/// active; a null pile array counts as no piles left.
		/// </summary>
		private void CheckWinCondition()
		{
			if (gettingSprayed == null)
			{
				return;
			}
			bool[] sprayFlags = gettingSprayed;
			for (int i = 0; i < sprayFlags.Length; i++)
			{
				if (sprayFlags[i])
				{
					return;
				}
			}
			if (dirtPileImages != null)
			{
				Image[] pileImages = dirtPileImages;
				for (int j = 0; j < pileImages.Length; j++)
				{
					if (pileImages[j] != null && pileImages[j].IsActive())
					{
						return;
					}
				}
			}
			CompleteAndClose();
		}

		private Vector2 ClampedDrag(Vector3 pos)
		{
			var localPoint = new Vector2();
			// A null camera makes the conversion treat the point as a screen-space overlay point.
			RectTransformUtility.ScreenPointToLocalPointInRectangle(mainFrame, pos, null, out localPoint);
			posX = Mathf.RoundToInt(localPoint.x);
			posY = Mathf.RoundToInt(localPoint.y);
			// X snaps to a padded edge of mainFrame when the rounded local X is below an eighth of
			// the screen width or above seven eighths; on a 1920-wide screen the bounds are 240
			// and 1680, using integer division. Between them the rounded X is kept.
			if (posX < (float)(Screen.width / 8))
			{
				posX = mainFrame.rect.xMin + dragItemRct.rect.width / 2f + padding;
			}
			else if (posX > (float)(Screen.width - Screen.width / 8))
			{
				posX = mainFrame.rect.xMax - dragItemRct.rect.width / 2f - padding;
			}
			// Y is held within 200 of the frame's origin, so a local Y of 350 becomes 200.
			if (posY > 200f)
			{
				posY = 200f;
			}
			else if (posY < -200f)
			{
				posY = -200f;
			}
			return new Vector2(posX, posY);
		}

		public void Spray()
		{
			audioSource.PlayOneShot(sfx[1], 0.7f);
			var componentInParent = bottle.GetComponentInParent<Canvas>();
			Debug.Log(CanvasCamera != null);
			Debug.Log(componentInParent);
			bottle.GetComponent<Image>().color = Color.white;
			Debug.Log(bottle.GetComponent<Image>().color);
			// Unscaled time keeps the spray timer running when Time.timeScale is changed or set to
			// 0.
			startTime = Time.unscaledTime;
			spraying = true;
		}

		public void StopSpray()
		{
			bottleImage.color = new Color(bottleImage.color.r, bottleImage.color.g, bottleImage.color.b, 0f);
			activeTarget = null;
		}

		public void SetActiveTarget(GameObject dirt)
		{
			// The passed object is the dirt child; its parent is the target that gettingSprayed
			// and the distance checks compare against.
			activeTarget = dirt.transform.parent.gameObject;
			bottle.GetComponent<RectTransform>().anchoredPosition = activeTarget.GetComponent<RectTransform>().anchoredPosition;
			dragItemRct.anchoredPosition = activeTarget.GetComponent<RectTransform>().anchoredPosition;
			SetCursorMode(1);
		}

		public void ReleaseActiveTarget()
		{
			bottle.GetComponent<RectTransform>().anchoredPosition = defaultPos;
			activeTarget = null;
			// The handle is placed at a fixed point, but Update overwrites the handle position
			// from the drag guide on its next run.
			dragItemRct.anchoredPosition = new Vector2(0f, -303f);
			SetCursorMode(0);
		}
	}
}
