/*
 * Runs a shooting mini-game on a UI panel: enabling it spawns one virus per container, and Update
 * keeps a target reticle under the mouse. A click fires every laser at the target and calls Hit on
 * the active virus whose rectangle contains it. VirusHandler.Hit deactivates the virus and reports
 * back through VirusDestroyed. The task completes when that list empties.
 */
using System.Collections.Generic;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.UI;

public partial class DestroyVirus_IO : TaskPanel, GamepadCursor.IGamepadCursor, GamepadCursor.IGamepadCursorUpdate
{
	[SerializeField]
	private AudioClip[] sfx;

	[SerializeField]
	private Image[] lasers;

	[SerializeField]
	private int laserAdj;

	[SerializeField]
	private Image target;

	[SerializeField]
	private RectTransform targetRect;

	[SerializeField]
	private GameObject[] virusContainers;

	[SerializeField]
	private GameObject virusPrefab;

	[SerializeField]
	public int minX;

	[SerializeField]
	public int maxX;

	[SerializeField]
	public int minY;

	[SerializeField]
	public int maxY;

	[SerializeField]
	private float padding;

	[SerializeField]
	private RectTransform targetableArea;

	private Canvas canvas;

	private float posX;

	private float posY;

	private float shootAngle;

	private float startTime;

	private float laserDuration;

	private GameObject activeTarget;

	private VirusHandler activeVirus;

	private bool isShooting;

	[SerializeField]
	private GamepadCursor gamepadCursor;

	private List<VirusHandler> viruses;

	private Vector2 inputLocalPos;

	private Vector2 inputScreenPos;

	/// <summary>
	/// Intentionally empty; connecting a gamepad needs no setup here.
	/// </summary>
	/// <summary>A virus is spawned in each container at a random place within the bounds; the lasers rest.</summary>
	protected override void OnEnable()
	{
		base.OnEnable();
		canvas = GetComponentInParent<Canvas>();
		// Viruses still listed from an earlier enable are destroyed first, so reopening the panel
		// does not stack a second set.
		if (viruses != null)
			foreach (VirusHandler virus in viruses)
				if (virus != null) Destroy(virus.gameObject);
		viruses = new List<VirusHandler>();
		foreach (GameObject container in virusContainers)
		{
			VirusHandler virus = Instantiate(virusPrefab, container.transform).GetComponent<VirusHandler>();
			// The int overload of Random.Range excludes its maximum, so x falls in minX..maxX-1
			// and y in minY..maxY-1, local to the container.
			virus.transform.localPosition = new Vector3(Random.Range(minX, maxX), Random.Range(minY, maxY));
			virus.Init(this);
			viruses.Add(virus);
		}
		isShooting = false;
		foreach (Image laser in lasers)
			laser.enabled = false;
	}

	/// <summary>The target follows the pointer within the targetable area (less its padding); a click shoots the lasers at it.</summary>
	private void Update()
	{
		var mouse = UnityEngine.InputSystem.Mouse.current;
		if (mouse == null || IsClosing())
			return;
		inputScreenPos = mouse.position.ReadValue();
		// A screen-space overlay canvas converts screen points with no camera; other render modes
		// need the canvas camera.
		Camera cam = canvas != null && canvas.renderMode != RenderMode.ScreenSpaceOverlay ? canvas.worldCamera : null;
		RectTransformUtility.ScreenPointToLocalPointInRectangle(targetableArea, inputScreenPos, cam, out inputLocalPos);
		Rect area = targetableArea.rect;
		// Clamps the pointer inside the padded area; for xMin -200, xMax 200 and padding 20, a
		// pointer at x 250 puts the target at 180.
		posX = Mathf.Clamp(inputLocalPos.x, area.xMin + padding, area.xMax - padding);
		posY = Mathf.Clamp(inputLocalPos.y, area.yMin + padding, area.yMax - padding);
		targetRect.position = targetableArea.TransformPoint(new Vector3(posX, posY));
		// The expiry check runs before the click check, so a click in the frame the lasers go out
		// fires again at once.
		if (isShooting && Time.time - startTime >= laserDuration)
		{
			isShooting = false;
			foreach (Image laser in lasers)
				laser.enabled = false;
		}
		if (!isShooting && mouse.leftButton.wasPressedThisFrame)
			Shoot();
	}

	/// <summary>The lasers fire from their places at the target, a moment; the virus under the target is hit.</summary>
	private void Shoot()
	{
		isShooting = true;
		startTime = Time.time;
		laserDuration = 0.2f;
		foreach (Image laser in lasers)
		{
			Vector3 towards = targetRect.position - laser.rectTransform.position;
			// Each laser turns toward the target, then laserAdj offsets the angle; a laser at
			// (0,0) aiming at (100,100) gets 45 degrees plus laserAdj.
			shootAngle = Mathf.Atan2(towards.y, towards.x) * Mathf.Rad2Deg + laserAdj;
			laser.rectTransform.rotation = Quaternion.Euler(0f, 0f, shootAngle);
			laser.enabled = true;
		}
		if (sfx != null && sfx.Length > 0)
			audioSource?.PlayOneShot(sfx[Random.Range(0, sfx.Length)]);
		Vector2 screen = RectTransformUtility.WorldToScreenPoint(null, targetRect.position);
		// Takes the first listed virus that is active and contains the target point, so one click
		// hits at most one virus.
		activeVirus = viruses.Find(v => v != null && v.gameObject.activeInHierarchy && RectTransformUtility.RectangleContainsScreenPoint((RectTransform)v.transform, screen, null));
		activeTarget = activeVirus != null ? activeVirus.gameObject : null;
		if (activeVirus != null)
			activeVirus.Hit();
	}

	/// <summary>A virus is destroyed; the last one completes the task.</summary>
	public void VirusDestroyed(VirusHandler virus)
	{
		viruses.Remove(virus);
		// Hit returns early once life is spent, so each virus reports only once and the count
		// reaches zero only after the last one.
		if (viruses.Count == 0)
			CompleteTask();
	}

	public void OnGamepadConnected()
	{
	}

	public void OnGamepadDisconnected(bool closingPanel)
	{
	}

	public void OnGamepadUpdate()
	{
	}
}
