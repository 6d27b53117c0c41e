/*
 * Runs a task where the player drops draggable elements onto a goal image, using the pointer or
 * the gamepad. Grabs go through GrabElement and the shared DraggableItem handler. Releases go
 * through ReleaseElement. A release on the goal's image attaches the element under
 * parentOnceInGoal; any other release leaves it grabbable. Either way a sound plays and a short
 * move coroutine runs, tracked in currentMoveEffects. After each release, CheckEndCondition
 * compares the number of loose elements with goalCountToRelease and ends the panel once few enough
 * remain. OnEnable resets every element to the parent and position recorded in Awake, so the task
 * restarts each time the panel is shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem.UI;
using UnityEngine.Events;
using BriveriaGames.Framework.CA2D.Runtime.BaseScripts;

using static GamepadCursor;
using Prefabs.UI.Task_Panels.Common;

public class GrabAndReleaseInTarget_IO : DraggableTaskPanel, IGamepadCursor, IGamepadCursorUpdate
{
	#region REFERENCES
	[Separator("Basic Refs", true)]
	[SerializeField] private RectTransform mainCanvas;
	[SerializeField] private AudioSource soundSource;
	[SerializeField] private AudioClip[] coinInCupSfx;
	[SerializeField] private AudioClip[] coinInTheVoidSfx;
	[Separator("Goal", true)]
	[SerializeField] private Transform parentOnceInGoal;
	[SerializeField] private RectTransform goal;
	[SerializeField] private float goalRadius;
	[Separator("Draggable Behaviour", true)]
	[SerializeField] private DraggableElement[] draggableObjects;
	[SerializeField] private bool oneReleaseTryForEach;
	/// <summary>
	/// Number of elements that may stay loose when the task ends; CheckEndCondition also uses it as
	/// an index threshold.
	/// </summary>
	[SerializeField] private int goalCountToRelease;
	[Separator("Misc", true)]
	[SerializeField] private AnimationCurve coinMoveEffectCurve;
	[SerializeField] private UnityEvent OnEnd;
	#endregion

	#region ENCAPSULATED
	private Canvas sceneCanvas;
	private DraggableItem draggableHandler;
	/// <summary>
	/// Element currently being dragged, or null; Update only drags while it is set, and the gamepad
	/// path uses it to choose between moving and grabbing.
	/// </summary>
	private DraggableElement selectedDraggable;
	private bool hasComputeFirstGamePadInput;
	#endregion

	#region LISTS
	/// <summary>
	/// Running landing or recoil effects, created on first use; each coroutine removes its own
	/// entry when it finishes.
	/// </summary>
	private List<MoveEffectInstance> currentMoveEffects;
	#endregion

	#region UNITY_CALLS
	protected override void Awake()
	{
		base.Awake();
		// Without a mainCanvas reference, the first Canvas found in the scene is used; with none
		// at all, the panel logs an error and deactivates before the handler is built.
		if (this.mainCanvas != null) this.sceneCanvas = this.mainCanvas.GetComponent<Canvas>();
		else this.sceneCanvas = Object.FindObjectOfType<Canvas>();
		if (this.sceneCanvas == null)
		{
			MonoBehaviour_BriveriaGame.StaticDebugLogError("It's needed at least one canvas in the scene.");
			base.gameObject.SetActive(false);
			return;
		}

		this.draggableHandler = new DraggableItem(this.RaycastDraggableElement, this.ReleaseElement);

		// Init records each element's starting parent and world position, which Reset restores on
		// every OnEnable.
		for (int i = 0; i < this.draggableObjects.Length; i++)
			this.draggableObjects[i].Init();
	}

	protected override void OnEnable()
	{
		base.OnEnable();

		BriveriaGame.OnGamepadConnected += this.OnGamepadConnected;
		BriveriaGame.OnGamepadDisconnected += this.OnGamepadDisconnected;
		foreach (DraggableElement draggabella in draggableObjects)
		{
			draggabella.Reset();
		}
		// Turned back on at each show so the goal image takes raycasts again.
		this.goal.GetComponentInChildren<Image>().raycastTarget = true;
		this.addInputSystemListener(this.OnGamepadUpdate);

        if (BriveriaGame.instance.IsGamepadConnected())
        {
            moveForGamePad = true;
            base.MovementControlsContainer.SetActive(true);
            base.playableInputArea.SetActive(false);
            base.movementCursor.SetActive(true);
        }
        else
        {
            base.MovementControlsContainer.SetActive(false);
            base.playableInputArea.SetActive(true);
            base.movementCursor.SetActive(false);
        }
    }
	private void OnDisable()
	{
		BriveriaGame.OnGamepadConnected -= this.OnGamepadConnected;
		BriveriaGame.OnGamepadDisconnected -= this.OnGamepadDisconnected;
		this.removeInputSystemListener(this.OnGamepadUpdate);
	}

	private void Update()
	{
		if (this.selectedDraggable == null) return;

		this.draggableHandler.Dragging(this.selectedDraggable.DraggableObject, this.mouseIntensity);
	}

	#endregion

	#region INHERITANCE_METHODS
	public void GrabElement(Image _draggableElement)
	{
		// The assignment sits inside the test, so selectedDraggable becomes null when the image is
		// not a loose element of draggableObjects.
		if ((this.selectedDraggable = this.GetDraggableObject(_draggableElement)) == null || !this.selectedDraggable.IsInteractive()) return;

		// Only the first grab of a drag reparents the element to mainCanvas and snaps it to the
		// last recorded mouse position.
		if (!this.draggableHandler.IsDragging)
		{
			this.selectedDraggable.DraggableObject.transform.SetParent(this.mainCanvas);

			float duration = 0;
			this.selectedDraggable.Position = BriveriaGame.instance.lastMousePosition;

			this.draggableHandler.AddTimeVariability(duration);
		}

		this.draggableHandler.Grab(_draggableElement);
	}

	public void ReleaseElement()
	{
		if (this.selectedDraggable != null)
		{
			Image releaseImage = this.draggableHandler.GetReleaseObject();

			// Only the goal's child Image counts as a hit; any other object, or none, is a miss.
			if (releaseImage != null && releaseImage == this.goal.GetComponentInChildren<Image>())
			{
				this.selectedDraggable.Attach(this.parentOnceInGoal);
				if (this.soundSource != null) this.PlayCoinWinSound();
			}
			else
			{
				this.selectedDraggable.FailAttach();
				if (this.soundSource != null) this.PlayCoinLoseSound();
			}

			// The cup effect runs only when the element was attached to the goal; otherwise the
			// recoil effect plays.
			this.PlayMoveCoinEffect(this.selectedDraggable, this.selectedDraggable.IsAttached());
			// Runs after the attach or fail, so the count already includes the element just
			// released.
			this.CheckEndCondition();

			this.selectedDraggable = null;
		}

		// Cleared on every release, even with nothing selected, so the next grab starts from an
		// empty handler.
		this.hasComputeFirstGamePadInput = false;
		this.draggableHandler.ClearObjects();
	}

	private void CheckEndCondition()
	{
		int count = this.draggableObjects.Length;

        for (int i = 0; i < this.draggableObjects.Length; i++)
            if (this.draggableObjects[i].IsAttached()) count--;

        // count is the number of elements still loose. Example: five elements and
        // goalCountToRelease 2; after the third successful drop count is 2, so the elements at
        // indices 2, 3 and 4 are attached to the goal, whichever ones the player placed, and
        // CancelPanelTask(false, 2) is called.
        if (count <= this.goalCountToRelease)
		{
			for (int i = 0; i < this.draggableObjects.Length; i++)
			{
				if (i >= this.goalCountToRelease)
					this.draggableObjects[i].Attach(this.parentOnceInGoal);
			}

			base.CancelPanelTask(false, 2);
		}
	}
	#endregion

	#region GAMEPAD_INPUT
    public void OnGamepadConnected()
    {
        moveForGamePad = true;
        base.MovementControlsContainer.SetActive(true);
    }

    public void OnGamepadDisconnected(bool closingPanel)
	{
	}

	public void OnGamepadUpdate()
	{
		if (this.selectedDraggable != null)
		{
            if (moveForGamePad)
			{
				// The panel's own rect bounds the move: each limit is half its size minus half the
				// element's.
				var layout = (RectTransform)this.gameObject.transform;

				float xLimit = (layout.sizeDelta.x * .5f) - (this.selectedDraggable.DraggableObject.rectTransform.sizeDelta.x * .5f);
				float yLimit = (layout.sizeDelta.y * .5f) - (this.selectedDraggable.DraggableObject.rectTransform.sizeDelta.y * .5f);

				// The stick sets a place, not a speed. A centred stick puts the element at the
				// panel's anchored position. With a 600 by 400 panel and a 100 by 100 element,
				// full right (1, 0) puts it 250 units right of that position. The point is then
				// taken through mainCanvas into world space.
				var difference = UnityEngine.InputSystem.Gamepad.current.rightStick.ReadValue();
				var point = new Vector2((difference.x * xLimit) + layout.anchoredPosition.x, (difference.y * yLimit) + layout.anchoredPosition.y);
				this.selectedDraggable.Position = this.mainCanvas.TransformPoint(point);
				this.hasComputeFirstGamePadInput = true;
			}
        }
		else
		{
			// With nothing selected, the south button picks the first loose element in array order
			// and grabs it as a pointer press would.
			if (UnityEngine.InputSystem.Gamepad.current.buttonSouth.isPressed)
			{
				// Only its gameObject field is used, to carry the element to grab.
				RaycastResult data = new RaycastResult();

				// Draggable GO element
				var draggableObject = this.GetNextDraggableObject();
				if (draggableObject != null)
				{
					data.gameObject = draggableObject.DraggableObject.gameObject;

					// Move
					this.GrabElement(data.gameObject.GetComponent<Image>());
				}
			}
		}
	}
	#endregion

	#region METHODS

	/// <summary>
	/// Returns the first element not yet attached, in array order, or null once every element is
	/// attached.
	/// </summary>
	private DraggableElement GetNextDraggableObject()
	{
		for (int i = 0; i < this.draggableObjects.Length; i++)
		{
			if (!this.draggableObjects[i].IsInteractive()) continue;

			return this.draggableObjects[i];
		}

		return null;
	}

	/// <summary>
	/// Matches only loose elements, so an attached element's image yields null and cannot be
	/// grabbed again.
	/// </summary>
	private DraggableElement GetDraggableObject(Image _image)
	{
		for (int i = 0; i < this.draggableObjects.Length; i++)
		{
			if (this.draggableObjects[i].IsAttached()) continue;
			if (this.draggableObjects[i].DraggableObject != _image) continue;
			return this.draggableObjects[i];
		}
		return null;
	}


	private void PlayCoinWinSound()
	{
		int index = Random.Range(0, this.coinInCupSfx.Length);
		this.soundSource.PlayOneShot(this.coinInCupSfx[index]);
	}

	private void PlayCoinLoseSound()
	{
		int index = Random.Range(0, this.coinInTheVoidSfx.Length);
		this.soundSource.PlayOneShot(this.coinInTheVoidSfx[index]);
	}

	private void PlayMoveCoinEffect(DraggableElement _draggableElement, bool _isInCup)
	{
		MoveEffectInstance instance = new MoveEffectInstance(_draggableElement);

		if (_isInCup)
		{
			// A hit lands within 2 units of the goal in x and y and flies for 0.5 s; a miss
			// recoils for 0.2 s toward negative world x.
			Vector3 offset = new Vector3(Random.Range(-2f, 2f), Random.Range(-2f, 2f), 0);
			// The Coroutine handle is kept in the instance so CleanAllMoveEffects can stop it.
			instance.LaunchCoroutine(this.StartCoroutine(this.C_PutInCup(0.5f, offset, instance)));
		}
		else
		{
			instance.LaunchCoroutine(this.StartCoroutine(this.C_PutOutOfCup(0.2f, -.50f, instance)));
		}

		if (this.currentMoveEffects == null) this.currentMoveEffects = new List<MoveEffectInstance>();
		this.currentMoveEffects.Add(instance);
	}

	private IEnumerator C_PutInCup(float _duration, Vector3 _offset, MoveEffectInstance _moveEffect)
	{
		Vector3 startLocalPos = _moveEffect.Instance.DraggableObject.transform.localPosition;
		for (float t = 0; t < 1; t += Time.deltaTime / _duration)
		{
			// The end point is recomputed every frame from the goal's anchored position. The curve
			// value is added to the straight-line y, e.g. at t 0.5 y is halfway plus the curve's
			// value at 0.5.
			Vector3 endLocalPos = (Vector3)this.goal.anchoredPosition + _offset;
			float x = Mathf.Lerp(startLocalPos.x, endLocalPos.x, t);
			float y = Mathf.Lerp(startLocalPos.y, endLocalPos.y, t) + this.coinMoveEffectCurve.Evaluate(t);
			_moveEffect.Instance.DraggableObject.transform.localPosition = new Vector3(x, y);
			yield return null;
		}
		this.currentMoveEffects.Remove(_moveEffect);
	}

	private IEnumerator C_PutOutOfCup(float _duration, float _recoil, MoveEffectInstance _moveEffect)
	{
		Vector3 position = _moveEffect.Instance.Position;
		for (float t = 0; t < 1; t += Time.deltaTime / _duration)
		{
			// Position is world space, so the recoil runs along world x; t stays below 1, so the
			// last offset falls just short of _recoil.
			_moveEffect.Instance.Position = position + new Vector3(t * _recoil, 0, 0);
			yield return null;
		}
		this.currentMoveEffects.Remove(_moveEffect);
	}

	/// <summary>
	/// Returns at once when no effect was ever started; otherwise stops each recorded coroutine
	/// that has a handle and empties the list.
	/// </summary>
	private void CleanAllMoveEffects()
	{
		if (this.currentMoveEffects == null) return;

		for (int i = 0; i < this.currentMoveEffects.Count; i++)
		{
			if (this.currentMoveEffects[i].LoopToDestroyIt == null) continue;
			this.StopCoroutine(this.currentMoveEffects[i].LoopToDestroyIt);
		}
		this.currentMoveEffects.Clear();
	}
	#endregion

	#region INTERNAL_ELEMENTS
	[System.Serializable]
	private class DraggableElement
	{
		[SerializeField] private Image draggableObject;
		[SerializeField] private Animator anim;
		[SerializeField] private string animParameter;

		private Vector3 startPos;
		private Transform startParent;

		private bool isAttached;

		public Image DraggableObject => this.draggableObject;

		public Vector3 Position
		{
			get => this.draggableObject.transform.position;
			set => this.draggableObject.transform.position = value;
		}

		public void Init()
		{
			this.startParent = this.draggableObject.transform.parent;
			this.Position = this.startPos = this.draggableObject.transform.position;
			this.isAttached = false;
		}

		public void Reset()
		{
			this.DraggableObject.transform.localRotation = Quaternion.identity;

			if (this.startParent != null) this.DraggableObject.transform.SetParent(this.startParent);
			// The old scale is restored after the position is written, so Reset leaves the
			// element's size as it was.
			Vector3 oldSize = this.DraggableObject.transform.localScale;
			this.DraggableObject.transform.localScale = Vector3.one;
			this.Position = this.startPos;
			this.DraggableObject.transform.localScale = oldSize;
			this.isAttached = false;
			// Reactivates the object and animator that Attach may have turned off.
			this.DraggableObject.gameObject.SetActive(true);
			if (this.anim != null) this.anim.enabled = true;

		}

        public void Attach(Transform _newParent)
        {
            if (this.anim != null)
            {
                // IsActive is only set when the controller declares it, so animators without that
                // parameter are not touched.
                foreach (AnimatorControllerParameter parameter in this.anim.parameters)
                {
                    if (parameter.name == "IsActive")
                    {
                        this.anim.SetBool("IsActive", false);
                    }
                }

				// With an animator, an attached element is hidden and its animator stopped;
				// without one it stays visible under the new parent.
				this.anim.enabled = false;
				this.DraggableObject.gameObject.SetActive(false);
            }

            this.DraggableObject.transform.SetParent(_newParent);
            this.DraggableObject.transform.localScale = Vector3.one;
            this.isAttached = true;
        }

        public void FailAttach()
        {
            if (this.anim != null)
            {
                foreach (AnimatorControllerParameter parameter in this.anim.parameters)
                {
                    if (parameter.name == "IsActive")
                    {
                        this.anim.SetBool("IsActive", false);
                    }
                }
            }

            // Left unattached, so IsInteractive is true and the element can be grabbed again.
            this.isAttached = false;
        }

        public bool IsAttached()
		{
			return this.isAttached;
		}

        public bool IsInteractive()
        {
            return (!this.isAttached);
        }
	}

	/// <summary>
	/// Pairs an element with the coroutine moving it, so running effects can be listed and stopped.
	/// </summary>
	private class MoveEffectInstance
	{
		private DraggableElement instance;
		private Coroutine loopToDestroyIt;

		public DraggableElement Instance => this.instance;

		public Coroutine LoopToDestroyIt => this.loopToDestroyIt;

		public MoveEffectInstance(DraggableElement _draggableElement)
		{
			this.instance = _draggableElement;
		}
		public void LaunchCoroutine(Coroutine _loopToDestroyIt) => this.loopToDestroyIt = _loopToDestroyIt;
	}
	#endregion
}
