/*
 * Shrinks an ellipse from 2600 units to nothing over two seconds while easing it toward a target
 * building's screen position, and sets CollisionController.Winner once it is within 25 units.
 * SetInfo chooses the building and the start time the shrink is measured from, so it needs to run
 * before the first FixedUpdate.
 */
using System;
using static GamepadCursor;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Prefabs.UI.Task_Panels.Godzilla {
public class GodzillaWarning_IO : TaskPanel {
  [System.Serializable]
	private struct TargetUIBuilding { public Vector2 position; }

	private const float ELLIPSE_START_SIZE = 2600f;
	[SerializeField] private Image ellipse;
	[SerializeField] private TargetUIBuilding[] targetUIBuildings;

	private int buildingIndex;
	private float startTime;

	protected override void OnEnable() => SoundManager.SpawnForegroundLoopingSound(transform.parent, FaceAction.GetSoundDescriptor('H'));

	private void FixedUpdate() => UpdateEllipse();

	/// <summary>
	/// The size factor is 2t³ − 3t² + 1, where t is the elapsed share of two seconds clamped to
	/// 0..1. For example, t = 0 gives 2600, t = 0.5 gives 1300, and t = 1 or later gives 0.
	/// </summary>
	private void UpdateEllipse() {
		// Resize and move the Ellipse to shrink onto the targeted building over the time span:
		float timeLength = 2;

		// https://en.m.wikipedia.org/wiki/Smoothstep
		ellipse.rectTransform.sizeDelta = new Vector2(ELLIPSE_START_SIZE, ELLIPSE_START_SIZE) *
		                                  (2f * (float)Math.Pow(Mathf.Clamp01((Time.time - startTime) / timeLength), 3) -
		                                   3f * (float)Math.Pow(Mathf.Clamp01((Time.time - startTime) / timeLength), 2) +
		                                   1f);
		// Each step covers a fixed share (fixedDeltaTime × 3) of the remaining distance, so the
		// ellipse slows as it nears the target.
		ellipse.rectTransform.position = Vector3.Lerp(ellipse.rectTransform.position,
		                                              Camera.main.WorldToScreenPoint(
			                                              targetUIBuildings[buildingIndex].position),
		                                              Time.fixedDeltaTime * 3);

		if(Vector3.Distance(ellipse.rectTransform.position, Camera.main.WorldToScreenPoint(targetUIBuildings[buildingIndex].position)) <= 25f)
			CollisionController.Winner = true;
	}

	public void SetInfo(int _buildingIndex, float _startTime) {
		buildingIndex = _buildingIndex;
		startTime = _startTime;
	}
}
}
