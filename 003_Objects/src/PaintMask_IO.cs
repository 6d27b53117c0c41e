/*
 * Runs a painting task panel in which the player uncovers a randomly chosen image by moving a
 * brush over a mask, either by dragging the brush onto the picture (GrabAndPaint) or by holding
 * the mouse button while the brush follows the pointer (ClickToPaint). InitAsSubTask picks the
 * image and brush and sets up the PaintMask_Handler. From then on FixedUpdate polls the mouse
 * button, moves the brush, hands positions to the handler, checks progress and sends the painting
 * state through NetMessage. Completion goes through OnGoalCompleted, reached either by the
 * auto-complete threshold or by OnCompleteButtonClick. Gamepad players grab the brush through
 * OnGamepadUpdate, which follows the EventSystem selection. isPainting, isAnimating and
 * draggableHandler are shared by the input, release and disable paths.
 */
using Managers.GameManagers;
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using static GamepadCursor;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public partial class PaintMask_IO : DraggableTaskPanel, IGamepadCursor, IGamepadCursorUpdate
{
	#region Vars

	#region Inspector
    
	/// <summary>
	/// One paintable choice. sprite is what the handler reveals, and spriteColor goes to the
	/// handler with it. associatedBrushes holds the brush sprites, one of which is picked at
	/// random. Its index in images and the brush's index in associatedBrushes are what the network
	/// messages carry.
	/// </summary>
	[System.Serializable]
	private struct ImageToPaint
	{
		public Sprite   sprite;
		[Tooltip("Color on the Image component")]
		public Color[]  spriteColor;
		public Sprite   secondarySprite;
		public Color    particlesColor;
		public Sprite[] associatedBrushes;
	}
    
	private enum PaintingCompletion
	{
		Progress,
		Timer
	}
    
	private enum PaintingMode
	{
		GrabAndPaint,
		ClickToPaint
	}
    
	/// <summary>
	/// Wraps an optional fill Image. SetProgression starts a new 0.5 s DOTween fill tween on each
	/// call, so the bar eases toward the latest value rather than jumping to it.
	/// </summary>
	[System.Serializable]
	private struct Gauge
	{
		public Image fill;

		public void Init          (Color _color) => fill.color = _color;
		public void SetProgression(float _progression) => fill.DOFillAmount(_progression, 0.5f);

		public static Gauge Default() => new Gauge();
	}
    
	/// <summary>
	/// Pairs a spawned particle object with the coroutine that watches it. This lets
	/// CleanAllEffects stop the watcher before returning the object to the pool, so the watcher
	/// never touches a released instance.
	/// </summary>
	private class EffectInstance
	{
		private GameObject instance;
		private Coroutine  loopToDestroyIt;

		public GameObject Instance        => instance;
		public Coroutine  LoopToDestroyIt => loopToDestroyIt;

		public EffectInstance(GameObject _effectInstance) => instance = _effectInstance;

		public void LaunchCoroutine(Coroutine _loopToDestroyIt) => loopToDestroyIt = _loopToDestroyIt;
	}
    
	private enum PaintAnimationStyle
	{
		OnPaint,
		OnClick
	}

    [Separator("Basic Refs")] 
	[SerializeField] private RectTransform                  mainCanvas;
	[SerializeField] private CanvasGroup                    canvasVisual;
	[SerializeField] private Image                          visual;
	[SerializeField] private Image                          secondaryVisual;
	[SerializeField]         Image                          draggableObject;
    
	[Separator("Completion")] 
	[SerializeField] private PaintingCompletion             completionMode                    = PaintingCompletion.Progress;
	[SerializeField] private bool                           autoComplete                      = false;
	[SerializeField] private Button                         manualCompleteButton;
	[SerializeField] private RectTransform                  manualCompleteButtonRect;
	[SerializeField] private int                            achievementId;

	[Separator("Sound")] 
	[SerializeField] private AudioSource                    soundSource;
	[SerializeField] private AudioSource                    soundLoopSource;
    
	[Separator("Optional Painting Gauge")] 
	[SerializeField] private Gauge                          gauge                              = Gauge.Default();
	
	[Separator("Optional Painting Timer")] 
	[SerializeField] private CounterableText                counter;
	/// <summary>
	/// C_Counter uses this as the number of timer units removed per second, not as a length of
	/// time. The timer starts at 10, so the default of 10 runs out after about one second.
	/// </summary>
	[SerializeField] private float                          counterDuration                   = 10f;
	
    [Separator("Paint Mask Handler")]
    [SerializeField] private PaintMask_Handler              system;
    [SerializeField] private RawImage                       paintMaskImage;
    [SerializeField] private RectTransform                  paintRect;
    [SerializeField] private PaintMask_Handler.PenShape     penShape                          =  PaintMask_Handler.PenShape.Circle;
    [SerializeField] private float[]                        penSizes                          = null;
    [SerializeField] private bool                           inversePainting                   = false;
    [SerializeField] private RectOffset                     limitCanvasOffset                 = null;
    
    [Separator("Paint Mask Handler Optimization")]
    [Header("Computer")]
    [SerializeField] [Range(1, 100)]    private float  maskPercentAccuracy                 = 100f;
    [SerializeField] [Range(0.01f, 2f)] [Tooltip("You can reduce the delay between the painting iterations. Careful since it will cause heavier CPU charge")] private float  delayBetweenPainting = 0f;
    [Header("Mobile")]
    [SerializeField] [Range(1, 100)]    private float  maskPercentAccuracyMobile           = 80f;
    [SerializeField] [Range(0.01f, 2f)] [Tooltip("You can reduce the delay between the painting iterations. Careful since it will cause heavier CPU charge")] private float  delayBetweenPaintingMobile  = 0.25f;
    
    [Separator("Basic Tweakables")] 
    [SerializeField] [Range(0, 100)]                      private float                       percentToPaintToComplete          = 80.0f;
    [SerializeField] [Tooltip("GrabAndPaint => Grab the brush and hover the right area. || ClickToPaint => The brush is autofollowing the pointer. Hold Click and hover the right area.")] private PaintingMode paintingMode = PaintingMode.GrabAndPaint;
    /// <summary>
    /// Added to the brush position in both painting modes. It lets the painted point sit away from
    /// the sprite's pivot.
    /// </summary>
    [SerializeField] private Vector2                      paintingOffset;
    [SerializeField] private bool                         resetGamepadCursorPosition        = false;
    [SerializeField] private bool                         delayOnOpening;
    [SerializeField] private float                        delayOnOpeningDuration;
    
    [Space(20)]
    [SerializeField] private ImageToPaint[]               images; 
    
    [Separator("Effects")] 
    [Header("Visual")]
	[SerializeField] private GameObject                     paintFXPrefab;
	[SerializeField] private bool                           fadeOutVisualAccordingToProgress  = false;
	[SerializeField] private AnimationCurve                 fadeOutVisualAccordingToProgressCurve;
	[Header("Animation")]
    [SerializeField] private Animator[]                     paintAnimators;
    [SerializeField] private string                         paintAnimatorsBoolParameter       = "Painting";
    [Tooltip("PaintAnimationStyle also affects the loop sound effect")]
    [SerializeField] private PaintAnimationStyle            paintAnimationStyle;
    [Header("Sound")] 
    [SerializeField] [MinMaxRangeAttribute(0.5f, 1.5f)] private MinMaxRange randomPaintSfxPitch = new MinMaxRange(0.5f, 1.5f);
    [SerializeField] private AudioClip[]                    paintSfx;

    #endregion Inspector

    /// <summary>
    /// The first Canvas that FindObjectOfType returns. GrabAndPaint converts the brush's world
    /// position into this canvas's local space.
    /// </summary>
    private Canvas         sceneCanvas;
    
    /// <summary>
    /// A copy of one entry of images, since ImageToPaint is a struct. Array.IndexOf still finds it
    /// because struct equality compares fields, and the sprite and array references are the same.
    /// If two entries are identical, the first index is returned.
    /// </summary>
    private ImageToPaint   chosenImage;

    /// <summary>
    /// True from the moment a gamepad selects the brush until it grabs it or starts dragging. While
    /// it is set, OnGamepadUpdate will not grab again.
    /// </summary>
    private bool           gamepadIsLoading                   = false;
    private Vector2        startGamepadCursorPos;
    
    private DraggableItem  draggableHandler;
    /// <summary>
    /// Recorded when a gamepad first selects the brush. ReleaseElement snaps the brush back here.
    /// </summary>
    private Vector3        startDraggableObjPos               = new Vector3();
    
    private Coroutine      initializedCoroutine;
    private Coroutine      counterCoroutine;
    private Coroutine      openingDelayCoroutine;
    
    /// <summary>
    /// Set and cleared by the mouse polling in FixedUpdate and cleared by ReleaseElement. While it
    /// is true, FixedUpdate paints, checks progress and sends a network update on every fixed step.
    /// </summary>
    private bool           isPainting                         = false;
    private bool           isAnimating                        = false;
    /// <summary>
    /// Once set, OnCompleteButtonClick does nothing, so the task is not completed twice, for
    /// example by both the button and the timer.
    /// </summary>
    private bool           isTotallyComplete                  = false;

    private float          lastFXTime;
    private float          delayToLaunchFXs;
    
    /// <summary>
    /// Effects whose particle systems are still alive. C_DestroyEffect removes each entry when it
    /// dies, and CleanAllEffects empties the list in one go.
    /// </summary>
    private List<EffectInstance> currentEffects;
    
    #endregion Vars

    #region Runtime

    #region Core

    /// <summary>
    /// The setter changes the flag only: it does not run OnStartPainting or OnStopPainting, so
    /// animators, loop sound and network state are not updated by it.
    /// </summary>
    public bool IsPainting { get => isPainting; set => isPainting = value; }
    
    protected override void Awake()
    {
        base.Awake();

        // Hides the target picture until painting reveals it through the mask.
        sceneCanvas = FindObjectOfType<Canvas>();
        visual.color = Color.clear;
    }


    protected override void OnEnable()
    {
        base.OnEnable();

		return;
    }

    /// <summary>
    /// Sets up a new round. It chooses the image and a brush sprite at random, then initialises the
    /// handler with the image and pen settings before the visual takes the same sprite. The handler
    /// starts with the non-painting accuracy and delay pair.
    /// </summary>
    public override void InitAsSubTask(TaskPanel _taskMaster)
    {
	    base.InitAsSubTask(_taskMaster);
	    
	    GameManager.Instance.soundManager.StopMusic();
	    GameManager.Instance.EventSystem.SetSelectedGameObject(gameObject);

	    paintMaskImage.gameObject.SetActive(true);
	    
	    mainCanvas.gameObject.SetActive(true);
	    draggableObject.gameObject.SetActive(false);

	    draggableObject.transform.localPosition = Vector3.zero;

	    images.Log();
	    
	    // Random() on an empty images array has no image to give, so at least one entry must be
	    // set in the inspector.
	    chosenImage = images.Random();

	    draggableObject.sprite = chosenImage.associatedBrushes.Random();
	    
	    system.Init(paintMaskImage, paintRect, chosenImage.sprite, chosenImage.spriteColor, penShape, penSizes, inversePainting, limitCanvasOffset);
	    system.SetOptimization(maskPercentAccuracy, delayBetweenPainting);
        
	    visual.sprite = chosenImage.sprite;

		// For sprites that are packed into an atlas, the Image renders the sprite's own mesh
		// rather than a rectangle.
		if (visual.sprite.isPacked)
		{
			visual.sprite.Log();
			visual.useSpriteMesh = true;
		}
		// Checking for an existing Outline first keeps repeated rounds from stacking outlines on
		// the same object.
		if (!visual.GetComponent<Outline>())
		{
			visual.gameObject.AddComponent<Outline>().effectColor = new Color(1,1,1,0.5f);
		}

		
		visual.color = Color.clear;
	    

	    secondaryVisual.sprite = chosenImage.secondarySprite;
        
	    // Resizes both images to their new sprites. This has to come after the sprites are
	    // assigned.
	    visual.SetNativeSize();
	    secondaryVisual.SetNativeSize();
        
	    initializedCoroutine = StartCoroutine(C_Init(openingDelay: 0.25f));
    }

    /// <summary>
    /// Undoes whatever state the panel was left in. A held brush is released, and a pending gamepad
    /// fill tween is killed by its id. The init coroutine and the counter coroutine are stopped,
    /// then the music stopped in InitAsSubTask is restored.
    /// </summary>
    private void OnDisable()
    {
        StopAnimators();
        StopLoopSound();
        
        // Reset
        if (draggableHandler != null)
        {
	        ReleaseElement();
        }

        if (gamepadIsLoading)
        {
	        gamepadIsLoading = false;
	        DOTween.Kill("FillGamepadBar");
        }

        if (initializedCoroutine != null)
        {
	        StopCoroutine(initializedCoroutine);
        }

        if (counterCoroutine != null) StopCounter();

        draggableHandler = null;
		
		GameManager.Instance.soundManager.ResetMusic();
		return;
    }
    
    #endregion Core
    
    #region Painting

    /// <summary>
    /// Mouse polling drives painting. Holding button 0 starts painting only in ClickToPaint, while
    /// releasing it stops painting in either mode. Each step also chooses which optimization pair
    /// the handler uses.
    /// </summary>
    private void FixedUpdate()
	{
		if (!draggableObject) return;
		
		if (Input.GetMouseButton(0))
		{
			if (paintMaskImage && !isPainting && paintingMode == PaintingMode.ClickToPaint)
			{
				isPainting = true;
				OnStartPainting();
			}
		}

		if (Input.GetMouseButtonUp(0))
		{
			if (isPainting)
			{
				isPainting = false;
				OnStopPainting();
			}
		}

		if (isPainting)
		{
			system.SetOptimization(maskPercentAccuracyMobile, delayBetweenPaintingMobile);
			if (paintingMode == PaintingMode.ClickToPaint) PaintMode_ClickToPaint();
			if (paintingMode == PaintingMode.GrabAndPaint) PaintMode_GrabAndPaint();
			CheckProgression();
			OnPainting();
		}
		else
		{
			system.SetOptimization(maskPercentAccuracy, delayBetweenPainting);
		}
	}

	/// <summary>
	/// Moves the brush to the pointer and paints at the pointer's screen position plus
	/// paintingOffset. With a gamepad, the system mouse is warped to the world-space centre of
	/// paintRect.
	/// </summary>
	private void PaintMode_ClickToPaint()
	{
		draggableObject.transform.position = Input.mousePosition;
		switch (InputDeviceManager.DeviceType)
			{
				case global::InputDevice.Gamepad:
					Mouse.current.WarpCursorPosition(new Vector2(
						paintRect.TransformPoint(paintRect.rect.center).x, 
						paintRect.TransformPoint(paintRect.rect.center).y)
					);
					break;
			}
		
		system.SetOptimization(maskPercentAccuracyMobile, delayBetweenPaintingMobile);
		system.PaintClickMode(paintingOffset + (Vector2)Input.mousePosition);
		// Keeps the underlying picture hidden on every painted step.
		visual.color = Color.clear;
	}

	/// <summary>
	/// Paints only while the brush is being dragged over the painting drop zone. Otherwise it
	/// returns without moving or painting.
	/// </summary>
	private void PaintMode_GrabAndPaint()
	{
		if (!draggableHandler.isDragging || !(draggableHandler.targetedDragDropZone is DragDropZoneExtension_PaintingVisual))
		{
			return;
		}

		Vector3 draggableObjPosAsLocalXY = sceneCanvas.transform.InverseTransformPoint(draggableObject.transform.position);
		
		// For a 100x100 brush with a centred pivot, rect.min is (-50,-50), so the offset becomes
		// (50,50) and the brush is shifted 50 units left plus paintingOffset.
		var _offset = draggableObject.rectTransform.rect.min;
		
		_offset = new Vector2(Mathf.Abs(_offset.x), Mathf.Abs(_offset.y));
		
		float _localMaxX = _offset.x;

		draggableObjPosAsLocalXY += new Vector3(
			(_localMaxX *-1) + paintingOffset.x,
			paintingOffset.y
		);
		
		draggableObject.rectTransform.anchoredPosition = draggableObjPosAsLocalXY;

		// Drag control specific
		Vector2 _pos;
		RectTransformUtility.ScreenPointToLocalPointInRectangle(paintMaskImage.rectTransform, Input.mousePosition, null, out _pos);
		// The pointer is converted into the mask image's local space, then shifted by the brush's
		// right edge and bottom edge. With the 100x100 example, a pointer at (10,10) becomes
		// (-40,60) before it is passed to Paint.
		_pos = new Vector2(_pos.x - draggableObject.rectTransform.rect.max.x, _pos.y - draggableObject.rectTransform.rect.min.y);
		
		system.Paint(_pos);
		visual.color = Color.clear;
	}
	
	/// <summary>
	/// Progress completion only; in Timer mode this method does nothing and completion comes from
	/// the counter coroutine calling OnCompleteButtonClick. The handler's progression (0 to 1) is compared
	/// as a percentage with percentToPaintToComplete.
	/// </summary>
	private void CheckProgression()
	{
		float _progression = system.GetProgression();
		
		switch (completionMode)
		{
			case PaintingCompletion.Progress:
				// Updates the optional gauge from the same 0 to 1 value. For example, 0.82 fills
				// it to 82% and, with the default 80% threshold and autoComplete on, also
				// completes the goal.
				gauge.SetProgression(_progression);

				if (autoComplete && _progression * 100f >= percentToPaintToComplete)
				{
					OnGoalCompleted();
				}
				
			break;
		}
	}
	
    /// <summary>
    /// Marks the painting complete. The timer and the task completion step run only while the
    /// panel's object is active.
    /// </summary>
    private void OnGoalCompleted()
    {
	    isTotallyComplete = true;
	    
	    if (gameObject.activeSelf)
	    {
		    if (counterCoroutine != null) StopCoroutine(counterCoroutine);
        
		    CompleteTaskAndCheckForAchievement(5);
	    }
    }

    /// <summary>
    /// Reports a full result (progression 1) with the visual's current colour, both to
    /// OnTaskCompleted listeners and through ResetAndSendDataToServer, before completing.
    /// </summary>
    public void OnCompleteButtonClick()
    {
	    if (isTotallyComplete) return;
	    
	    PaintingData _data = new PaintingData(1F, visual.color);
	    Taskpanel_Io.OnTaskCompleted?.Invoke(UniqueID, _data);
	    ResetAndSendDataToServer(_data);
	    // The painting handed in (the button, or the timer run out) is done as the goal reached is.
	    OnGoalCompleted();
    }

    private void StopCounter()
    {
	    StopCoroutine(counterCoroutine);
	    GameManager.Instance.EventSystem.SetSelectedGameObject(gameObject);
    }
    
    /// <summary>
    /// Counts the timer down each frame and calls OnCompleteButtonClick once it reaches zero. The
    /// timer is clamped to 0 first so the counter never shows a negative value.
    /// </summary>
    private IEnumerator C_Counter()
    {
	    counter.timer = 10;
	    
	    while(true)
	    {
		    counter.timer -= counterDuration * Time.deltaTime;
		    if (counter.timer <= 0)
		    {
			    counter.timer = 0;
			    OnCompleteButtonClick();
			    yield break;
		    }
		    
		    yield return null;
	    }
    }
    
    /// <summary>
    /// Tells other players which image and brush were grabbed, as indices into images and
    /// associatedBrushes. It then hooks ReleaseElement to cancel input and game-state changes so
    /// the brush is dropped automatically.
    /// </summary>
    public void GrabElement(Image _draggableElement)
    {
	    Mp_PaintingGrab payLoad = new Mp_PaintingGrab
	    {
		    grabbedID            = UniqueID,
		    draggableObjectIndex = Array.IndexOf(images, chosenImage),
		    spriteIndex          = Array.IndexOf(chosenImage.associatedBrushes, draggableObject.sprite)
	    };

		NetMessage.OnMessage(message: payLoad);
		
	    UI_Inputs.OnCancel           += ReleaseElement;
	    GameManager.PreGameStateChanged += ReleaseElement;

    }
    
    /// <summary>
    /// Drops the brush and resets all painting state. isAnimating is cleared before StopAnimators,
    /// whose guard would skip the animators otherwise. The handler reference is cleared first, so
    /// OnGamepadUpdate starts over from the current selection.
    /// </summary>
    public void ReleaseElement()
    {
	    draggableHandler = null;
	    
	    isPainting = false;
	    OnStopPainting();
	    isAnimating = false;
	    StopAnimators();
	    StopLoopSound();
	    
	    draggableObject.rectTransform.anchoredPosition = startDraggableObjPos;
        draggableObject.transform.localPosition = startDraggableObjPos;
        
        draggableObject.gameObject.SetActive(false);
        
        UI_Inputs.OnCancel           -= ReleaseElement;
        GameManager.PreGameStateChanged -= ReleaseElement;
    }

    /// <summary>
    /// Finishes a gamepad grab. It cancels the fill tween, shows the brush at the recorded cursor
    /// position and resets the cursor filter, optionally centring the cursor on paintRect. The
    /// brush's DraggableItem button is then selected.
    /// </summary>
    public void GrabObjectForGamepad()
    {
	    gamepadIsLoading = false;

	    DOTween.Kill("FillGamepadBar");
		
	    draggableObject.gameObject.SetActive(true);
	    draggableObject.transform.position = startGamepadCursorPos;

	    mainCanvas.GetComponent<GamepadCursorFiltering>().ResetLastPos();

	    if (resetGamepadCursorPosition)
	    {
		    Vector2 _pos = paintRect.rect.center;

		    mainCanvas.GetComponent<GamepadCursorFiltering>().OverridePosition(_pos);
	    }

	    draggableHandler = draggableObject.GetComponentInParent<DraggableItem>();
	    draggableHandler.GetComponent<Button>().Select();
        
		UI_Actions.OnSubmit           += ReleaseElement;
		GameManager.PreGameStateChanged += ReleaseElement;
    }
    
    #region GamepadCursor Interface Methods
    
    public void OnGamepadConnected   () { }
    
    public void OnGamepadDisconnected(bool closingPanel) => ReleaseElement();

    /// <summary>
    /// Works as a small state machine on the EventSystem selection. Without a handler, selecting
    /// the brush stores its DraggableItem. On a gamepad it also records the start positions, sets
    /// gamepadIsLoading and moves the cursor to the brush. With a handler, it grabs once loading
    /// has cleared, and it forgets the handler when the selection moves elsewhere.
    /// </summary>
    public void OnGamepadUpdate()
    {
	    if (draggableHandler == null)
	    {
		    if (GameManager.Instance.EventSystem.currentSelectedGameObject != null
		        && GameManager.Instance.EventSystem.currentSelectedGameObject.TryGetComponent(out draggableHandler))
		    {
			    if (InputDeviceManager.DeviceType != global::InputDevice.Gamepad)
			    {
				    return;
			    }

			    mainCanvas.GetComponent<GamepadCursorFiltering>().ResetLastPos();
			    startGamepadCursorPos      = draggableObject.transform.localPosition;
			    startDraggableObjPos       = draggableObject.rectTransform.anchoredPosition;
			    
			    gamepadIsLoading = true;
			    
			    GamepadCursor.ChangeCursorPosToTarget(draggableObject.transform);
		    }
	    }
	    else
	    {
		    // Loading is cleared while a drag or snap is under way, which allows a later grab if
		    // the same brush stays selected.
		    if (draggableHandler.isDragging || draggableHandler.isSnapping)
		    {
			    gamepadIsLoading = false;
			    return;
		    }
		    
		    if (GameManager.Instance.EventSystem.currentSelectedGameObject != null
		        && GameManager.Instance.EventSystem.currentSelectedGameObject.TryGetComponent(out DraggableItem _draggableHandler))
		    {
			    if (_draggableHandler == draggableHandler)
			    {
				    if (InputDeviceManager.DeviceType == global::InputDevice.Gamepad)
				    {
					    if (!gamepadIsLoading)
					    {
						    GrabObjectForGamepad();
					    }
				    }
			    }
			    else
			    {
				    draggableHandler = null;
			    }
		    }
		    else
		    {
			    draggableHandler = null;
		    }
	    }
    }
    
    #endregion
    
    #region Event Methods
    
    /// <summary>
    /// Starts the painting animators and the loop sound.
    /// </summary>
    private void OnStartPainting()
    {
	    isAnimating = true;
	    
	    PlayAnimators();
	    PlayLoopSound();
	    
	    PaintingStateData _data              = new PaintingStateData();
	    _data.drawablePosition               = draggableObject.rectTransform.anchoredPosition;
	    _data.draggablePosition.isPainting   = true;
	    _data.draggablePosition.pos          = draggableObject.rectTransform.anchoredPosition;
	    _data.draggablePosition.deltaSize    = draggableObject.rectTransform.sizeDelta;
    }

    /// <summary>
    /// Sends a progress update with the current progression, the brush position and size, and the
    /// image index. It runs on every fixed step while painting. PlayerID is taken from the
    /// GameManager the first time it is still unset (zero or less).
    /// </summary>
    private void OnPainting()
    {
	    if (PlayerID <= 0)
	    {
		    PlayerID = GameManager.Instance.PlayerID;
		}
		Mp_PaintingData _networkData                = new Mp_PaintingData();
        _networkData.guid                        = UniqueID;
        _networkData.id                        = PlayerID;
        _networkData.progression                = system.GetProgression();
        _networkData.drawablePosition          = draggableObject.rectTransform.anchoredPosition;
        _networkData.draggablePosition.isPainting   = true;
        _networkData.draggablePosition.pos          = draggableObject.rectTransform.anchoredPosition;
        _networkData.draggablePosition.deltaSize    = draggableObject.rectTransform.sizeDelta;
        _networkData.spriteOutputIndex          = Array.IndexOf(images, chosenImage);
        _networkData.gamepadCursorPosition      = draggableObject.rectTransform.anchoredPosition;
        NetMessage.OnMessage(_networkData);
    }

    /// <summary>
    /// Sends a final update with isPainting false, then passes the current progression and visual
    /// colour to ResetAndSendDataToServer. ReleaseElement also calls it, so every release reports
    /// the state at that moment.
    /// </summary>
    private void OnStopPainting()
    {
	    isAnimating = false;
	    
	    StopAnimators();
	    StopLoopSound();
	    
	    
	    if (PlayerID <= 0)
	    {
	    	PlayerID = GameManager.Instance.PlayerID;
	    }
	    Mp_PaintingData _networkData                = new Mp_PaintingData();
	    _networkData.guid                        = UniqueID;
	    _networkData.id                          = PlayerID;
	    _networkData.progression                = system.GetProgression();
	    _networkData.drawablePosition          = draggableObject.rectTransform.anchoredPosition;
	    _networkData.draggablePosition.isPainting   = false;
	    _networkData.draggablePosition.pos          = draggableObject.rectTransform.anchoredPosition;
	    _networkData.draggablePosition.deltaSize    = draggableObject.rectTransform.sizeDelta;
	    _networkData.spriteOutputIndex          = Array.IndexOf(images, chosenImage);
	    _networkData.gamepadCursorPosition      = draggableObject.rectTransform.anchoredPosition;

	    NetMessage.OnMessage(_networkData);
	    PaintingData _data = new PaintingData(system.GetProgression(), visual.color);
	    ResetAndSendDataToServer(_data);
    }

    /// <summary>
    /// Sets the visual's alpha from the fade-out curve at the given progression and keeps its RGB
    /// unchanged.
    /// </summary>
    private void UpdateFadeOut(in float _progression)
    {
	    float _newAlpha = fadeOutVisualAccordingToProgressCurve.Evaluate(_progression);
	    
	    visual.color = new Color(visual.color.r, visual.color.g, visual.color.b, _newAlpha);
    }

    #endregion
    
    #region Animators
    
    private void PlayAnimators()
    {
	    if (paintAnimators == null)
	    {
		    return;
	    }
	    
	    for (int _i = 0; _i < paintAnimators.Length; _i++)
	    {
		    Animator _animator = paintAnimators[_i];
		    
		    _animator.SetBool(paintAnimatorsBoolParameter, true);
	    }
    }
    
    /// <summary>
    /// Does nothing while isAnimating is true. Callers that really want to stop clear that flag
    /// first.
    /// </summary>
    private void StopAnimators()
    {
	    if (isAnimating) return;
	    
	    if (paintAnimators == null)
	    {
		    return;
	    }

	    for (int _i = 0; _i < paintAnimators.Length; _i++)
	    {
		    Animator _animator = paintAnimators[_i];
		    
		    _animator.SetBool(paintAnimatorsBoolParameter, false);
	    }
    }
    
    #endregion
    
    #region Audio
    
    /// <summary>
    /// Counts delayOnOpeningDuration down to zero in place, so the inspector value is used up
    /// rather than restored.
    /// </summary>
    private IEnumerator C_OpeningDelay()
    {
	    while(true)
	    {
		    delayOnOpeningDuration -= Time.deltaTime;
		    if (delayOnOpeningDuration <= 0)
		    {
			    yield break;
		    }
		    
		    yield return null;
	    }
    }
    
    
    /// <summary>
    /// When clips are assigned, it picks a random clip and a random pitch from randomPaintSfxPitch
    /// before playing. Otherwise it replays the source's current clip.
    /// </summary>
    private void PlaySound()
    {
	    if (soundSource)
	    {
		    if (paintSfx.Length > 0)
		    {
			    soundSource.clip = paintSfx.Random();
			    soundSource.pitch = randomPaintSfxPitch.GetRandomValue();
		    }
		    
		    soundSource.Play();
	    }
    }
    
    /// <summary>
    /// The isPlaying check keeps repeated starts from restarting the loop from its beginning.
    /// </summary>
    private void PlayLoopSound()
    {
		
	    if (soundLoopSource)
	    {
		    if (!soundLoopSource.isPlaying)
		    {
			    soundLoopSource.Play();
		    }
	    }
    }
    
    private void StopLoopSound()
    {
		
	    if (soundLoopSource)
	    {
		    if (soundLoopSource.isPlaying)
		    {
			    soundLoopSource.Stop();
		    }
	    }
    }
    
    #endregion
    
    #region Effects
    
    private void PlayFX()
    {
	    switch (paintAnimationStyle)
	    {
		    case PaintAnimationStyle.OnPaint when !isPainting:
			    return;
		    case PaintAnimationStyle.OnClick when Time.realtimeSinceStartup - lastFXTime > 0.25f:
			    lastFXTime = Time.realtimeSinceStartup;
			    return;
	    }

	    if (paintFXPrefab)
	    {
		    // Takes an instance from the pool instead of instantiating, and tints its main
		    // particle module with the chosen image's particle colour.
		    var _fxInstance   = PoolManager.Instance.AskForCommonObject(paintFXPrefab);
		    var _mainParticle = _fxInstance.GetComponent<ParticleSystem>().main;
		    
		    _mainParticle.startColor = chosenImage.particlesColor;
		    
		    OnEffectSpawned(_fxInstance);
	    }

		PlaySound();
    }
    
    /// <summary>
    /// Places the effect at the brush's world position and reports it through OnSpawnedParticle. It
    /// then starts a watcher coroutine that removes the effect once its particles are no longer
    /// alive.
    /// </summary>
    private void OnEffectSpawned(GameObject _effectInstance)
    {
	    Vector3 _position = draggableObject.rectTransform.position;
	    
	    Taskpanel_Io.OnSpawnedParticle?.Invoke((int)UniqueID, _position);
		switch (paintAnimationStyle)
		{
			case PaintAnimationStyle.OnPaint:
				_effectInstance.transform.position = _position;
				break;
			case PaintAnimationStyle.OnClick:
				
				_effectInstance.transform.position = _position;
				break;
		}

		EffectInstance _effect = new EffectInstance(_effectInstance);
	    
	    Coroutine _loopToDestroyIt = StartCoroutine(C_DestroyEffect(_effect));
	    _effect.LaunchCoroutine(_loopToDestroyIt);
	    
		currentEffects.Add(_effect);
    }

    private IEnumerator C_DestroyEffect(EffectInstance _effect)
    {
	    while (true)
	    {
		    yield return null;
		    
		    // IsAlive(true) also counts child particle systems, so the effect is kept until every
		    // child has finished.
		    if (!_effect.Instance.GetComponent<ParticleSystem>().IsAlive(true))
		    {
			    Destroy(_effect.Instance);
			    currentEffects.Remove(_effect);
			    
			    yield break;
		    }
	    }
    }
    
    /// <summary>
    /// Creates the list if it is missing, so it is safe to call before any effect has spawned. Each
    /// tracked effect is deactivated and returned to the pool.
    /// </summary>
    private void CleanAllEffects()
    {
	    currentEffects ??= new List<EffectInstance>();
	    
	    foreach (EffectInstance _effect in currentEffects)
	    {
		    if (_effect.LoopToDestroyIt != null) StopCoroutine(_effect.LoopToDestroyIt);
		    
		    _effect.Instance.SetActive(false);
		    PoolManager.Instance.ReleaseCommonObject(_effect.Instance);
	    }
	    
	    currentEffects.Clear();
    }
    
    #endregion
    
    /// <summary>
    /// The painting's task completes (in solo games the painting is also marked totally complete).
    /// All child buttons are re-enabled and selection returns to the panel.
    /// </summary>
    private void CompleteTaskAndCheckForAchievement(float delay)
    {
		// Only solo games set the completion flag here.
		if (GameManager.Instance.IsSoloGame)
		{
			isTotallyComplete = true;
		}

		// Drops the brush and stops painting before the panel's buttons are re-enabled.
		ReleaseElement();
		GameManager.Instance.EventSystem.SetSelectedGameObject(gameObject);
	    foreach (var _button in GetComponentsInChildren<Button>())
	    {
		    _button.interactable = true;
	    }
	    // The shared completion event (Taskpanel_Io.OnTaskCompleted) has no listener: the task completes here.
	    CompleteTask();
    }
    
    #endregion Painting
    
    #endregion Runtime
}
