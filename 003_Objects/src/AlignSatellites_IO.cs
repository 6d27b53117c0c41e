/*
 * Runs a two-knob alignment panel. Each time it is enabled, both target dishes get a random angle,
 * and each knob starts about 205 to 210 degrees from its target. While a knob is held, gamepad
 * stick angles and pointer turns add to that knob's running Total, and Total modulo 360 sets its
 * rotation. Releasing the mouse button lets go of both knobs and checks each knob against its
 * target, marking the task solved once both are within 2.5 degrees.
 */
using System;
using System.Runtime.CompilerServices;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;

public partial class AlignSatellites_IO : TaskPanel
{
	protected override void OnEnable()
	{
		base.OnEnable();
		base.StartCoroutine(base.StartTaskFunc());
		// Knobs are created only once, so re-enabling reuses them, but every enable still
		// re-randomizes both targets and starting angles below.
		if (this.left == null)
		{
			this.left = new AlignSatellites_IO.Knob();
			this.left.Parent = this;
		}
		if (this.right == null)
		{
			this.right = new AlignSatellites_IO.Knob();
			this.right.Parent = this;
		}
		AlignSatellites_IO.Knob knob = this.left;
		AlignSatellites_IO.Knob knob2 = this.right;
		// Each target gets a z angle between 100 and 250 degrees, set before SolutionAngle reads
		// it back.
		this.solutionR.transform.localEulerAngles = new Vector3(this.solutionR.transform.localEulerAngles.x, this.solutionR.transform.localEulerAngles.y, UnityEngine.Random.Range(100f, 250f));
		this.solutionL.transform.localEulerAngles = new Vector3(this.solutionL.transform.localEulerAngles.x, this.solutionL.transform.localEulerAngles.y, UnityEngine.Random.Range(100f, 250f));
		knob2.SolutionAngle = this.solutionR.transform.localEulerAngles.z;
		knob2.KnobObj = this.knobR;
		knob2.LineObj = this.lineR;
		knob2.SolutionObj = this.solutionR;
		// InitAngles needs KnobObj and SolutionAngle assigned first, because it places the knob
		// relative to the target.
		knob2.InitAngles();
		knob.SolutionAngle = this.solutionL.transform.localEulerAngles.z;
		knob.KnobObj = this.knobL;
		knob.LineObj = this.lineL;
		knob.SolutionObj = this.solutionL;
		knob.InitAngles();
	}

	/// <summary>The held knob turns: by the gamepad's stick, or by the pointer's turn about the knob.</summary>
	private void Update()
	{
		if (this.left == null || this.right == null)
			return;
		// The index picks the stick mapping: 0 for the right knob, 1 for the mirrored left knob.
		this.right.Update(0);
		this.left.Update(1);
		this.right.TurnWithPointer(Input.mousePosition, this.rotateSpeedMouse);
		this.left.TurnWithPointer(Input.mousePosition, this.rotateSpeedMouse);
		// Button-up lasts one rendered frame, so it is read here as well as in FixedUpdate.
		if (Input.GetMouseButtonUp(0))
		{
			this.ReleaseKnob();
		}
	}

	private void FixedUpdate()
	{
		if (Input.GetMouseButtonUp(0))
		{
			this.ReleaseKnob();
		}
	}

	public void GrabKnob(GameObject knob)
	{
		AlignSatellites_IO.Knob knob2;
		AlignSatellites_IO.Knob knob3;
		// Any object other than knobR selects the left knob.
		if (knob == this.knobR)
		{
			knob2 = this.right;
			knob3 = this.left;
		}
		else
		{
			knob2 = this.left;
			knob3 = this.right;
		}
		knob2.Grab();
	}

	/// <summary>Both knobs are let go, and the dishes are checked against their targets.</summary>
	public void ReleaseKnob()
	{
		if (this.left == null || this.right == null)
			return;
		this.left.Release();
		this.right.Release();
		// Once solved, releases no longer re-check or replay the solved sequence.
		if (!this.solved)
			this.CheckSolution();
	}

	private void CheckSolution()
	{
		// DeltaAngle takes the shortest way round, so a target of 359 and a knob at 1 differ by 2
		// degrees and pass.
		if (Mathf.Abs(Mathf.DeltaAngle(this.right.SolutionAngle, this.right.KnobObj.transform.localEulerAngles.z)) <= 2.5f && Mathf.Abs(Mathf.DeltaAngle(this.left.SolutionAngle, this.left.KnobObj.transform.localEulerAngles.z)) <= 2.5f)
		{
			this.solved = true;
			AudioManager.PlaySFX("TaskSolved");
			this.lineR.SetActive(false);
			this.lineL.SetActive(false);
			base.StartCoroutine(this.Solved());
		}
	}

	[SerializeField]
	private GameObject knobR;

	[SerializeField]
	private GameObject knobL;

	[SerializeField]
	private GameObject solutionR;

	[SerializeField]
	private GameObject solutionL;

	[SerializeField]
	private GameObject lineR;

	[SerializeField]
	private GameObject lineL;

	private const float SolutionToleranceMouse = 2.5f;

	[SerializeField]
	private float rotateSpeedMouse;

	[SerializeField]
	private GamepadTaskHelper gamepadTaskHelper;

	private AlignSatellites_IO.Knob left;

	private AlignSatellites_IO.Knob right;

	/// <summary>
	/// Per-side state for one knob: its hold flag, its last stick and pointer angles, and an
	/// unwrapped running angle.
	/// </summary>
	private class Knob
	{
		internal void InitAngles()
		{
			// Starts the knob 205 to 210 degrees behind its target; for example, target 150 and a
			// draw of 20750 give a z of -57.5.
			this.KnobObj.transform.localEulerAngles = new Vector3(this.KnobObj.transform.localEulerAngles.x, this.KnobObj.transform.localEulerAngles.y, this.SolutionAngle - UnityEngine.Random.Range(20500f, 21000f) / 100f);
			this.AnglePrev = this.KnobObj.transform.localEulerAngles.z;
			this.Total = this.KnobObj.transform.localEulerAngles.z;
		}

		internal void Update(int knobIndex)
		{
			if (!this.Holding)
			{
				return;
			}
			// Stick tilts under 0.7 are ignored, so a resting stick does not turn the knob.
			if (this.Parent.gamepadTaskHelper.GetDirection().magnitude < 0.7f)
			{
				return;
			}
			float stickAngle = Mathf.Atan2(this.Parent.gamepadTaskHelper.GetDirection().y, this.Parent.gamepadTaskHelper.GetDirection().x) * 57.29578f;
			if (knobIndex == 0)
			{
				float knobAngle = stickAngle;
				// Only a quarter of the stick's turn is applied: moving from 10 to 30 degrees adds
				// 5 to Total.
				this.MoveDelta = Mathf.DeltaAngle(this.AnglePrev, knobAngle);
				this.Total += this.MoveDelta * 0.25f;
				Vector3 localEulerAngles = this.KnobObj.transform.localEulerAngles;
				// Wraps Total into 0 to 360 even when it is negative: -30 gives (-30 + 360) % 360
				// = 330.
				this.KnobObj.transform.localEulerAngles = new Vector3(localEulerAngles.x, localEulerAngles.y, (this.Total % 360f + 360f) % 360f);
				this.AnglePrev = knobAngle;
				return;
			}
			if (knobIndex == 1)
			{
				// The left knob negates the stick angle, so the same stick motion turns it the
				// opposite way.
				float knobAngle = -stickAngle;
				this.MoveDelta = Mathf.DeltaAngle(this.AnglePrev, knobAngle);
				this.Total += this.MoveDelta * 0.25f;
				Vector3 localEulerAngles = this.KnobObj.transform.localEulerAngles;
				this.KnobObj.transform.localEulerAngles = new Vector3(localEulerAngles.x, localEulerAngles.y, (this.Total % 360f + 360f) % 360f);
				this.AnglePrev = knobAngle;
			}
		}

		/// <summary>The knob is held: its turns count from its angle now.</summary>
		internal void Grab()
		{
			this.Holding = true;
			this.AnglePrev = this.KnobObj.transform.localEulerAngles.z;
		}

		internal void Release()
		{
			this.Holding = false;
		}

		/// <summary>
		/// While held, the knob turns by the pointer's turn about the knob's centre (since the last frame), times the
		/// speed; the first frame of a hold only takes the pointer's angle.
		/// </summary>
		internal void TurnWithPointer(Vector2 pointer, float speed)
		{
			if (!this.Holding)
			{
				this.PointerAnglePrev = null;
				return;
			}
			Vector2 centre = this.KnobObj.transform.position;
			float angle = Mathf.Atan2(pointer.y - centre.y, pointer.x - centre.x) * 57.29578f;
			// DeltaAngle handles the wrap at 180, so a pointer moving from 170 to -170 degrees
			// counts as a 20 degree turn.
			if (this.PointerAnglePrev is float prev)
			{
				this.Total += Mathf.DeltaAngle(prev, angle) * speed;
				Vector3 euler = this.KnobObj.transform.localEulerAngles;
				this.KnobObj.transform.localEulerAngles = new Vector3(euler.x, euler.y, (this.Total % 360f + 360f) % 360f);
			}
			this.PointerAnglePrev = angle;
		}

		private float? PointerAnglePrev;

		private bool Holding;

		private float AnglePrev;

		private float MoveDelta;

		/// <summary>
		/// Unwrapped angle in degrees, shared by the stick and pointer paths; the knob's z is this
		/// value modulo 360.
		/// </summary>
		internal float Total;

		internal float SolutionAngle;

		internal GameObject LineObj;

		internal GameObject SolutionObj;

		internal GameObject KnobObj;

		internal AlignSatellites_IO Parent;
	}
}
