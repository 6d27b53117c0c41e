/*
 * A drag-and-drop puzzle in which each planet must be dropped onto its own outline. The planets,
 * outlines and anchors arrays are matched by index, so entry i of each belongs to the same planet.
 * OnEnable sends every planet to its anchor and lists it as unplaced. StartDrag takes up one
 * planet at a time and Update moves it. ReleaseDrag then tests the drop against that planet's
 * outline, and the task completes once the unplaced list is empty.
 */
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
		base.Awake();
		// Minus one means no planet is held; StartDrag and ReleaseDrag both test for it.
		currentlyDraggingIndex = -1;
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		// Every planet is back at its starting place, its outline waiting for it.
		unplacedPlanets.Clear();
		// The loop runs to planets.Length, so outlines and anchors need at least that many
		// entries.
		for (int i = 0; i < planets.Length; i++)
		{
			unplacedPlanets.Add(i);
			planets[i].transform.position = anchors[i].position;
			outlines[i].enabled = true;
		}
		currentlyDraggingIndex = -1;

		// The cursor is started only when one exists and the gamepad is the active device.
		if (gamepadCursor != null && InputDeviceManager.DeviceType == InputDevice.Gamepad)
			OnGamepadConnected();
	}

	private void OnDisable()
	{
		// A planet still held when the panel closes goes through the normal release, so it is
		// placed if it is over its outline.
		ReleaseDrag();
		if (gamepadCursor != null)
			OnGamepadDisconnected(true);
	}

	private void Update()
	{
		// The held planet follows the pointer.
		if (currentlyDraggingIndex >= 0 && dragger != null && dragger.dragging)
			dragger.DragItem();
	}

	/// <summary>Takes up a planet not yet in its place.</summary>
	public void StartDrag(int index)
	{
		// A placed planet has left the list and cannot be taken up again; an index outside 0..n-1
		// also fails Contains.
		if (currentlyDraggingIndex >= 0 || !unplacedPlanets.Contains(index))
			return;
		currentlyDraggingIndex = index;
		Image planet = planets[index].GetComponent<Image>();
		// A new draggable item is built on each pick-up, so dragger is always the last planet
		// taken.
		dragger = new DraggableTaskPanel.DraggableItem(planet);
		setupDraggableItem(dragger, planet.rectTransform, (RectTransform)transform);
		dragger.StartDragging(planet, true);
		sfx.Play("Grab");
	}

	/// <summary>Let go over its outline, the planet is aligned; anywhere else it goes back to its place.</summary>
	public void ReleaseDrag()
	{
		if (currentlyDraggingIndex < 0)
			return;
		int index = currentlyDraggingIndex;
		// Cleared before anything else, so a second call returns at once.
		currentlyDraggingIndex = -1;
		dragger.StopDragging(false);

		GameObject planet = planets[index];
		RectTransform outline = outlines[index].rectTransform;
		// The planet's pivot is moved into the outline's local space and tested against its rect.
		// With a 100 by 100 centred outline, the pivot must land within 50 units of the centre on
		// each axis.
		if (outline.rect.Contains(outline.InverseTransformPoint(planet.transform.position)))
			ReleasePlanetSolved(planet, index);
		else
			planet.transform.position = anchors[index].position;
	}

	private void ReleasePlanetSolved(GameObject planet, int index)
	{
		planet.transform.position = outlines[index].transform.position;
		outlines[index].enabled = false;
		unplacedPlanets.Remove(index);
		sfx.Play("Place");
		// This happens after planets.Length successful drops.
		if (unplacedPlanets.Count == 0)
			CompleteTask();
	}

	public void OnGamepadConnected()
	{
		// The cursor starts on the first planet, so at least one planet is needed.
		gamepadCursor.OnBeginGamepadInteraction(((RectTransform)planets[0].transform).anchoredPosition, this);
	}

	public void OnGamepadDisconnected(bool closingPanel)
	{
		gamepadCursor.OnEndGamepadInteraction();
	}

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

	private readonly int[] yVals;
}
