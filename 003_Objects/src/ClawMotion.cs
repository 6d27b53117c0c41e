using System.Collections;
using UnityEngine;

/// <summary>
/// The claw of a claw machine: it drops, closes, rises and opens again. A release opens it at once,
/// or (asked while it moves) at the top of its rise; until then it holds what it caught.
/// </summary>
public class ClawMotion : MonoBehaviour
{
	public enum State
	{
		Idle,
		Dropping,
		Rising
	}

	/// <summary>The claw's head, which moves down and up.</summary>
	public Transform claw;

	public float dropDistance = 300f;

	public float speed = 600f;

	public State CurrentState { get; private set; }

	public bool IsClosed { get; private set; }

	private bool releaseAtTop;

	private Vector3 restPosition;

	/// <summary>The claw drops when it is resting.</summary>
	public void TryActivateClaw()
	{
		if (CurrentState != State.Idle || claw == null)
			return;
		StartCoroutine(CDropAndRise());
	}

	/// <summary>The claw opens now, letting go of what it holds.</summary>
	public void ReleaseClaw()
	{
		IsClosed = false;
		releaseAtTop = false;
	}

	/// <summary>The claw opens once it is back at the top.</summary>
	public void ReleaseClawBool()
	{
		releaseAtTop = true;
	}

	private IEnumerator CDropAndRise()
	{
		restPosition = claw.localPosition;
		Vector3 bottom = restPosition + Vector3.down * dropDistance;
		CurrentState = State.Dropping;
		while (claw.localPosition != bottom)
		{
			claw.localPosition = Vector3.MoveTowards(claw.localPosition, bottom, speed * Time.deltaTime);
			yield return null;
		}
		IsClosed = true;
		CurrentState = State.Rising;
		while (claw.localPosition != restPosition)
		{
			claw.localPosition = Vector3.MoveTowards(claw.localPosition, restPosition, speed * Time.deltaTime);
			yield return null;
		}
		if (releaseAtTop)
			ReleaseClaw();
		CurrentState = State.Idle;
	}
}
