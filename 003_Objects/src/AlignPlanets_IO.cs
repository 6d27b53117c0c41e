using System.Collections.Generic;
using System.Runtime.CompilerServices;
using static GamepadCursor;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.UI;

public class AlignPlanets_IO : DraggableTaskPanel, IGamepadCursor
{
	protected override void Awake()
	{
	}

	protected override void OnEnable()
	{
	}

	/// <summary>
	/// Unity calls this whenever the panel or this component is deactivated.
	/// </summary>
	private void OnDisable()
	{
	}

	private void Update()
	{
	}

	public void StartDrag(int index)
	{
	}

	public void ReleaseDrag()
	{
	}

	private void ReleasePlanetSolved(GameObject obj, int index)
	{
	}

	public void OnGamepadConnected()
	{
	}

	public void OnGamepadDisconnected(bool closingPanel)
	{
	}

	/// <summary>
	/// The list reference is readonly, so it can be cleared and refilled but never replaced.
	/// </summary>
	private readonly List<int> unplacedPlanets = new List<int>();

	[SerializeField]
	private GameObject[] planets;

	[SerializeField]
	private Image[] outlines;

	[SerializeField]
	private Transform[] anchors;

	[SerializeField]
	private SfxGroup sfx;

	private DraggableTaskPanel.DraggableItem dragger;

	private int currentlyDraggingIndex;

	/// <summary>
	/// Readonly, so it can be assigned only here or in a constructor.
	/// </summary>
	private readonly int[] yVals;
}
