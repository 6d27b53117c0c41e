using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class RiggedBallIntoBasket_IO : DraggableTaskPanel
{
	[SerializeField]
	private RectTransform ball;

	[SerializeField]
	private Rigidbody2D ballRigidbody;

	[SerializeField]
	private BoxCollider2D goal;

	[SerializeField]
	private RectTransform aimingLine;

	[SerializeField]
	private Image guideArrowEgg;

	[SerializeField]
	private Image guideArrowBasket;

	/// <summary>
	/// Unity stores this value under the field name as spelled, so renaming it drops values saved
	/// in prefabs.
	/// </summary>
	[SerializeField]
	private float throwSpeedMuliplier;

	[SerializeField]
	[SeparatorAttribute("Sound", true)]
	private AudioClip throwSound;

	private RiggedBallIntoBasket_IO.BallState ballState;

	private Vector3 ballStartLocalPosition;

	private Vector3 throwDirection;

	private const float MAX_THROW_MAGNITUDE = 200f;

	private int throwCount;

	private const float BALL_GRAVITY_SCALE = 125f;

	private Coroutine checkWinCoroutine;

	private InputAction useInputAction;

	private const int ACHIEVEMENT_ID = 100080252;

	/// <summary>
	/// Stationary is the first member and so the default, which means ballState starts as
	/// Stationary until something assigns it.
	/// </summary>
	private enum BallState
	{
		Stationary,
		Aiming,
		Moving
	}
}
