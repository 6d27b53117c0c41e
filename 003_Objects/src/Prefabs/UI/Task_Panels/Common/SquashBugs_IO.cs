/*
 * Runs a bug-swatting game: FixedUpdate spawns a bug every second fixed step at the left or right
 * edge and moves each one by its velocity. Update moves the swatter, by stick in safe mode or by
 * touch otherwise, and swats the newest bug under the hit point. Each bug that is swatted or
 * leaves the area lowers remainingTargets, and reaching zero schedules TaskFinished one second
 * later.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Prefabs.UI.Task_Panels.Common;

public class SquashBugs_IO : DraggableTaskPanel
{
	/// <summary>Which way the chaos pushes new bugs: not at all, up or down.</summary>
	private enum ChaosDir
	{
		NONE,
		UP,
		DOWN
	}

	/// <summary>
	/// A live bug's image and its per-step velocity in anchored layout units.
	/// </summary>
	private struct Ant
	{
		public Image image;

		public Vector2 velocity;
	}

	[SerializeField]
	private Transform antParent;

	[SerializeField]
	private Image antPrefab;

	[SerializeField]
	private Image squashedAntPrefab;

	[SerializeField]
	private AudioClip thwapSound;

	[SerializeField]
	private Image flipper;

	[SerializeField]
	private Sprite[] flipperSprites;

	[SerializeField]
	private FastSFXGroup sfx;

	/// <summary>How fast the swatter moves under the stick in safe mode, in layout units.</summary>
	[SerializeField]
	private float dragSpeed = 10f;

	[SerializeField]
	private ChaosDir chaosDir;

	/// <summary>How many bugs, swatted or escaped, end the game.</summary>
	[SerializeField]
	private int targetCount = 10;

	/// <summary>
	/// Starts at targetCount on enable.
	/// </summary>
	private int remainingTargets;

	private List<Ant> antList;

	/// <summary>
	/// Counts fixed steps; above 0.5 a bug spawns and the count restarts, giving one bug every
	/// second step.
	/// </summary>
	private float nextAntSpawnTime;

	/// <summary>
	/// Set when a swing hit no bug; in touch mode it switches the swatter sprite.
	/// </summary>
	private bool missedAnt;

	protected override void OnEnable()
	{
		base.OnEnable();
		antList = new List<Ant>();
		remainingTargets = targetCount;
	}

	private void OnDisable()
	{
		for (int i = 0; i < antList.Count; i++)
		{
			Object.Destroy(antList[i].image);
		}
	}

	private void Update()
	{
		if (SafeArea.IsSafeMode())
		{
			missedAnt = false;
			Vector3 dragDelta = Vector3.zero;
			if (Input.GetAxisRaw("Horizontal") != 0f || Input.GetAxisRaw("Vertical") != 0f)
			{
				Vector2 axisInput = new Vector2(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical"));
				// Stick input moves the swatter by axis times singleton.xSize times dragSpeed per
				// frame, clamped by ClampedDrag.
				dragDelta = new Vector3(axisInput.x, axisInput.y) * singleton.xSize * dragSpeed;
				bool isHit = false;
				for (int antIndex = antList.Count - 1; antIndex >= 0; antIndex--)
				{
					// The hit test uses the screen point at the viewport centre, searching newest
					// bugs first and stopping at the first hit.
					Vector2 screenPoint = Camera.ViewportToScreenPoint(new Vector3(0.5f, 0.5f));
					if (RectTransformUtility.RectangleContainsScreenPoint(antList[antIndex].image.rectTransform, screenPoint, Camera))
					{
						HitAnt(antIndex);
						missedAnt = false;
						isHit = true;
						break;
					}
				}
				if (!isHit)
				{
					missedAnt = true;
				}
			}
			if (dragDelta != Vector3.zero)
			{
				flipper.transform.localPosition = ClampedDrag(flipper.transform.localPosition + dragDelta);
				flipper.sprite = flipperSprites[1];
			}
			else
			{
				flipper.sprite = flipperSprites[0];
			}
		}
		else
		{
			missedAnt = false;
			for (int i = 0; i < Input.touchCount; i++)
			{
				Touch touch = Input.GetTouch(i);
				// Only touches inside the swatter's rect swing it; each such touch squashes at
				// most the newest bug under it.
				if ((touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary) && flipper.rectTransform.rect.Contains(flipper.rectTransform.InverseTransformPoint(touch.position)))
				{
					bool isHit = false;
					for (int antIndex = antList.Count - 1; antIndex >= 0; antIndex--)
					{
						isHit = RectTransformUtility.RectangleContainsScreenPoint(antList[antIndex].image.rectTransform, touch.position);
						if (isHit)
						{
							HitAnt(antIndex);
							break;
						}
					}
					if (!isHit)
					{
						missedAnt = true;
					}
				}
			}
			// The swatter follows the touch position within the clamped area.
			flipper.transform.localPosition = ClampedDrag(GameInput.GetTouchPosition());
			if (missedAnt)
			{
				flipper.sprite = flipperSprites[1];
			}
			else
			{
				flipper.sprite = flipperSprites[0];
			}
		}
	}

	private void FixedUpdate()
	{
		if (nextAntSpawnTime > 0.5f)
		{
			SpawnAnt();
			nextAntSpawnTime = 0f;
		}
		else
		{
			nextAntSpawnTime += 1f;
		}
		// Walks backward so RemoveAt leaves unvisited indices unchanged.
		int antIndex = antList.Count;
		while (--antIndex >= 0)
		{
			Ant ant = antList[antIndex];
			antList[antIndex] = ant;
			if (ant.image.rectTransform != null)
			{
				ant.image.rectTransform.anchoredPosition += ant.velocity;
				// A bug counts as escaped once its world position leaves 0..1 on either axis.
				if (ant.image.rectTransform.position.x < 0f || ant.image.rectTransform.position.x > 1f || ant.image.rectTransform.position.y < 0f || ant.image.rectTransform.position.y > 1f)
				{
					ReduceTargets();
					RemoveAnt(antIndex);
				}
			}
		}
	}

	private void HitAnt(int antIndex)
	{
		// Leaves a squashed copy at the bug's anchored position, then removes the bug and counts
		// it.
		Image image = Object.Instantiate(squashedAntPrefab, antPrefab.transform.parent);
		image.rectTransform.anchoredPosition = antList[antIndex].image.rectTransform.anchoredPosition;
		RemoveAnt(antIndex);
		ReduceTargets();
		sfx.PlayFastSFX("SquashBugsThwap");
	}

	private void RemoveAnt(int antIndex)
	{
		Object.Destroy(antList[antIndex].image.gameObject);
		antList.RemoveAt(antIndex);
	}

	private void ReduceTargets()
	{
		remainingTargets--;
		CheckWinCondition();
	}

	private void CheckWinCondition()
	{
		// Only the bug that takes the last target schedules the finish; later ones push the count
		// below zero.
		if (remainingTargets == 0)
		{
			Invoke("TaskFinished", 1f);
			TaskSoundManager.Instance.PlayMiniTaskComplete();
		}
	}

	private void SpawnAnt()
	{
		// A negative roll starts the bug at x 1015 moving left; otherwise it starts at -35 moving
		// right, at a random height between -55 and 1055.
		float direction = Mathf.Sign(Random.Range(-1f, 1f));
		Image image = Object.Instantiate(antPrefab, antPrefab.transform.parent);
		image.gameObject.SetActive(value: true);
		float x = ((!(direction < 0f)) ? (-35f) : 1015f);
		float y = Random.Range(-55f, 1055f);
		image.rectTransform.anchoredPosition = new Vector2(x, y);
		// Horizontal speed grows from 12 to 20 with chaosScore, which Lerp clamps to 0..1, so a
		// score of 0.5 gives 16. An UP or DOWN chaosDir replaces the small random vertical speed
		// with 7..10 units.
		float speedX = 12f + 8f * Mathf.Lerp(0f, 1f, singleton.chaosScore);
		float speedY = Random.Range(0.1f, 2f);
		float chaosSpeed = 7f + 3f * Mathf.Lerp(0f, 1f, singleton.chaosScore);
		if (chaosDir == ChaosDir.UP)
		{
			speedY = chaosSpeed;
		}
		else if (chaosDir == ChaosDir.DOWN)
		{
			speedY = 0f - chaosSpeed;
		}
		Vector2 velocity = new Vector2(direction * speedX, speedY);
		// Faces the bug along its path: atan(vy / vx) in degrees plus 90, so a horizontal bug is
		// turned 90 degrees.
		float angleDegrees = Mathf.Atan(velocity.y / velocity.x) * 57.29578f + 90f;
		image.rectTransform.localEulerAngles = new Vector3(0f, 0f, angleDegrees);
		Ant ant = default(Ant);
		ant.image = image;
		ant.velocity = velocity;
		antList.Add(ant);
	}

	/// <summary>
	/// Keeps a position within half the parent size minus one bug size; a 1000-wide parent with
	/// 50-wide bugs allows x from -475 to 475.
	/// </summary>
	private Vector2 ClampedDrag(Vector3 pos)
	{
		Vector2 clamped = Vector2.zero;
		float maxX = (antParent.GetComponent<RectTransform>().sizeDelta.x - antPrefab.rectTransform.sizeDelta.x) / 2f;
		float maxY = (antParent.GetComponent<RectTransform>().sizeDelta.y - antPrefab.rectTransform.sizeDelta.y) / 2f;
		clamped.x = Mathf.Clamp(pos.x, 0f - maxX, maxX);
		clamped.y = Mathf.Clamp(pos.y, 0f - maxY, maxY);
		return clamped;
	}
}
