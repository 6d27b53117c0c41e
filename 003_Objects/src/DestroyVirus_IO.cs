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

	/// <summary>
	/// Bounds for cursor position; minX must not exceed maxX, and minY must not exceed maxY.
	/// </summary>
	[SerializeField]
	public int minX;

	[SerializeField]
	public int maxX;

	[SerializeField]
	public int minY;

	[SerializeField]
	public int maxY;

	/// <summary>
	/// Inset applied inside the bounds so the target stays fully visible.
	/// </summary>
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

	/// <summary>
	/// Blocks a new shot while a laser is still running.
	/// </summary>
	private bool isShooting;

	[SerializeField]
	private GamepadCursor gamepadCursor;

	private List<VirusHandler> viruses;

	private Vector2 inputLocalPos;

	private Vector2 inputScreenPos;

	/// <summary>
	/// Intentionally empty; connecting a gamepad needs no setup here.
	/// </summary>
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
