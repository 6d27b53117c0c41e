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

	protected override void Awake()
	{
		base.Awake();
		ballStartLocalPosition = ball.localPosition;
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		throwCount = 0;
		ResetBall();
	}

	/// <summary>
	/// The ball, pressed, is aimed: pulled back from it the pointer sets the throw (the aiming line shows it, no longer
	/// than MAX_THROW_MAGNITUDE); let go, the ball is thrown the other way.
	/// </summary>
	private void Update()
	{
		if (ballState == BallState.Stationary && Input.GetMouseButtonDown(0) && RectTransformUtility.RectangleContainsScreenPoint(ball, Input.mousePosition))
		{
			ballState = BallState.Aiming;
			guideArrowEgg.enabled = false;
			guideArrowBasket.enabled = true;
		}
		if (ballState != BallState.Aiming)
			return;
		throwDirection = Vector2.ClampMagnitude(ball.position - Input.mousePosition, MAX_THROW_MAGNITUDE);
		aimingLine.gameObject.SetActive(true);
		aimingLine.position = ball.position;
		aimingLine.sizeDelta = new Vector2(throwDirection.magnitude, aimingLine.sizeDelta.y);
		aimingLine.localRotation = Quaternion.Euler(0f, 0f, Mathf.Atan2(throwDirection.y, throwDirection.x) * Mathf.Rad2Deg);
		if (!Input.GetMouseButton(0))
			ThrowBall();
	}

	private void ThrowBall()
	{
		ballState = BallState.Moving;
		aimingLine.gameObject.SetActive(false);
		throwCount++;
		audioSource.PlayOneShot(throwSound);
		ballRigidbody.bodyType = RigidbodyType2D.Dynamic;
		ballRigidbody.gravityScale = BALL_GRAVITY_SCALE;
		ballRigidbody.velocity = throwDirection * throwSpeedMuliplier;
		checkWinCoroutine = StartCoroutine(CheckWin());
	}

	/// <summary>The thrown ball falling into the basket (the goal) wins; falling below where it was thrown from, it comes back.</summary>
	private System.Collections.IEnumerator CheckWin()
	{
		while (true)
		{
			yield return new WaitForFixedUpdate();
			if (ballRigidbody.velocity.y >= 0f)
				continue;
			if (goal.OverlapPoint(ball.position))
			{
				ballRigidbody.bodyType = RigidbodyType2D.Kinematic;
				ballRigidbody.velocity = Vector2.zero;
				CompleteTask();
				yield break;
			}
			if (ball.localPosition.y < ballStartLocalPosition.y)
			{
				checkWinCoroutine = null;
				ResetBall();
				yield break;
			}
		}
	}

	/// <summary>The ball back where it is thrown from, at rest; the guide points at it.</summary>
	private void ResetBall()
	{
		if (checkWinCoroutine != null)
			StopCoroutine(checkWinCoroutine);
		checkWinCoroutine = null;
		ballRigidbody.bodyType = RigidbodyType2D.Kinematic;
		ballRigidbody.velocity = Vector2.zero;
		ball.localPosition = ballStartLocalPosition;
		ballState = BallState.Stationary;
		aimingLine.gameObject.SetActive(false);
		guideArrowEgg.enabled = true;
		guideArrowBasket.enabled = false;
	}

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
