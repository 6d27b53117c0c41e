using System;
using System.Collections;
using System.Collections.Generic;
using Photon.Pun;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
/// <summary>
/// Task panel where the player drags a hammer onto an egg; each stage of eggStates needs its own
/// hit count before the next stage's objects are shown, and the last stage finishes the task.
/// </summary>
public class CuckooSmashEgg_IO : DraggableTaskPanel, GamepadCursor.IGamepadCursor, GamepadCursor.IGamepadCursorUpdate
{
    /// <summary>
    /// One crack stage of the egg, edited per stage in the inspector.
    /// </summary>
    [Serializable]
    public struct EggStates
    {
        public GameObject[] state; // Add any needed GameObjects for the stage of the egg (E.G: What the wobbling colors look like right before the egg explodes)

        public int hitsRequired; // How many hits are required to get to the next state (E.G: If you want one hit per state, then set this to 1)
        public bool alwaysActive; // Use this if we need all GameObjects in 'state' to be on at all times

        // This function sets the active state of the game object array safely, meaning when it is active it will pass the second check and set active the objects as requested by the 'active' parameter
        public void SetSafeActive(bool active, bool force = false)
        {
            // Objects flagged alwaysActive are left alone unless force is passed, so they stay
            // visible across every stage change.
            if (!alwaysActive || force)
            {
                for (int i = 0; i < state.Length; i++)
                {
                    state[i].SetActive(active);
                }
            }
        }
    }

    [Header("States")]
    [SerializeField] private EggStates[] eggStates; // Collection of state structures for the egg to run through

    [SerializeField] private AudioClip[] eggCrackSfxs; // Collection of egg break sound effects that will play randomly when the egg is hit

    [Header("Draggable")]
    [SerializeField] private RectTransform draggable; // Draggable hammer object

    [SerializeField] private Animator draggableAnimator; // Animator for the hammer

    [Header("Target")]
    [SerializeField] private RectTransform targetArea; // The area that will be constrained when the hammer is being dragged

    [SerializeField] private Animator targetAnimator; // Animator for this object
    /// <summary>
    /// Must be set through Initialize before the panel is enabled, because OnEnable reads the
    /// spawn's first stage rotations.
    /// </summary>
    private EggSpawn eggSpawn; // We want to keep track of what the spawn was for this egg (So we can get the animator)
    private DraggableItem hammer; // Keep track of our hammer
    private Vector2 hammerPos; // Position of the hammer when dragging to track difference

    // Animator Codes
    // E.G: An animator might contain the following states -> 'Idle' / 'Attack'. We want to keep hold of the 'Attack' state animator code so we can use it in the SetTrigger function!
    private int clickAnimation;
    private int eggRotateLeftAnimation;
    private int eggRotateRightAnimation;
    private int eggExplodeAnimation;

    // Keep track of our current state
    private bool rotateLeft;
    /// <summary>
    /// Counts hits within the current stage only; it is reset to zero each time the stage advances.
    /// </summary>
    private int currentHit;
    private int currentState;

    // This function is called once the panel is open, so we want to use this function to set up any external references and make the panel ready to function!
    public void Initialize(EggSpawn _eggSpawn)
    {
        eggSpawn = _eggSpawn;
    }

    protected override void Awake()
    {
        base.Awake();

        // We need to add the targetArea and the hammer animator behaviours to control our constrain!
        // These behaviours are what will call the 'Constrain' function where we want it to
        var hammerConstrainBehaviour = draggableAnimator.GetBehaviour<DraggableItemConstrainBehaviour>();
        var targetConstrainBehaviour = targetAnimator.GetBehaviour<DraggableItemConstrainBehaviour>();

        // By running Constrain at our start of the hammer down and during the hammer stroke, it will keep hitting that object even if we move our mouse/joystick away
        hammerConstrainBehaviour.AddConstrain(0f, 0.75f, targetArea);

        // The egg animator does not need to constrain onto the target area, it does need to constrain onto itself very briefly to allow for this to work properly
        targetConstrainBehaviour.AddConstrain(0.2f, 0.75f, (RectTransform)transform);

        // Set our animation codes
        clickAnimation = Animator.StringToHash("Click");
        eggRotateLeftAnimation = Animator.StringToHash("RotateLeft");
        eggRotateRightAnimation = Animator.StringToHash("RotateRight");
        eggExplodeAnimation = Animator.StringToHash("Break");
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        UIController.Instance.OverrideSelectedGameObject = gameObject;

        // Let's make an easy reference to our hammer object
        // We use the first 'Draggable Item' object as the hammer
        void LoadHammer()
        {
            // The hammer must be the first entry of draggableItems, and the list must not be empty.
            hammer = draggableItems[0];
        }

        LoadHammer();
        
        // We set the target’s eulerAngle to match the first stage rotation so that the target’s 0 degree rotation in our animator is set to our adjustable First Stage rotation!
        targetArea.eulerAngles = new Vector3(0, 0, UnityEngine.Random.value > 0.5f ? eggSpawn.FirstStageRotation1 : eggSpawn.FirstStageRotation2);

        // We use the below function to hide irrelevant game objects to avoid duplication overlap during stage loops!
        void HideEggMeshes()
        {
            for (int i = 0; i < eggStates.Length; i++)
            {
                // Hides every stage first so that re-showing stages below never leaves objects
                // from an earlier visit turned on twice.
                eggStates[i].SetSafeActive(false); // Set the active state to false
            }
        }

        HideEggMeshes();

        // This will run 'Complete Task' otherwise, second line sets the current state to zero if false
        if (currentState == eggStates.Length - 1)
        {
            // Reopening the panel while already on the last stage finishes the task instead of
            // restarting it.
            StartCoroutine(CompleteTask());
        }
        else
        {
            currentState = 0;
        }

        // Simple setup to set the active mesh for stage state!
        void SetEggMesh()
        {
            for (int i = 0; i < eggStates.Length; i++)
            {
                // Stages up to and including the current one are shown, so earlier crack layers
                // stay stacked under the newest one.
                if (i <= currentState) // set active if the loop is less than or equal to current
                {
                    eggStates[i].SetSafeActive(true);
                }
            }
        }

        SetEggMesh();
    }

    private void OnDisable()
    {
        UIController.Instance.OverrideSelectedGameObject = null;
    }

    private void Update()
    {
        bool wasPickUp = InputManager_Legacy.Instance.CheckKeyDown(KeyAction.Submit);
        bool isPickedUp = InputManager_Legacy.Instance.CheckKey(KeyAction.Submit);
        bool wasReleased = InputManager_Legacy.Instance.CheckKeyUp(KeyAction.Submit);

        if (wasPickUp)
        {
            PickupHammer();
            // Returning here skips the drag and release checks on the press frame, so a single
            // press never both picks up and hits.
            return;
        }

        if (isPickedUp)
        {
            hammer.enterExit.RotateTo(0f);

            // While any UI element is selected in the event system, the hammer is not dragged, so
            // navigating buttons does not move it.
            bool blockedByEvent = EventSystem.current != null && EventSystem.current.currentSelectedGameObject;
            if (!blockedByEvent)
                hammer.enterExit.DragObject(targetArea);
        }

        if (wasReleased)
        {
            ReleaseHammer();

            bool blockedByEvent = EventSystem.current != null && EventSystem.current.currentSelectedGameObject;
            if (!blockedByEvent)
            {
                var hit = hammer.ReleaseObject();
                if (CanHitEgg())
                {
                    // Distance check on our hammer to see if it is close enough
                    if (hit && Vector2.Distance(hammer.enterExit.CachePosition, targetArea.transform.position) < 0.45f)
                        OnEggHit();
                }
            }

        }
    }

    public void OpenPanel()
    {
        IN_GAME_MAIN_CAMERA.Instance.SetDynamic(false);
        UIController.Instance.SetGamepadCursor(this);
        SelectedPanel = this;
        draggableAnimator.SetTrigger(clickAnimation);
        PickupHammer();
    }

    public void ClosePanel(bool instant)
    {
        if (InstanceFinder.IsServer && eggSpawn != null)
        {
            // The short delay gives the close animation and network destroy time to run before the
            // spawn object disappears on the server.
            GameObject.Destroy(eggSpawn.gameObject, 0.05f);
        }

        base.CompletePanel(closeInstant: instant);
    }

    private bool CanHitEgg()
    {
        return UIController.Instance.LeftPanelController.activePanel == Prefabs.UI.Panels.Faces.PanelType.CuckooSmashEgg;
    }

    private void OnEggHit()
    {
        // Guards against extra hits arriving after the last stage has already advanced
        // currentState past the end of the array.
        if (currentState >= eggStates.Length)
        {
            return;
        }

        eggSpawn.SetAudioObject(eggSpawn.crackEggHappyCrab32);
        // Only play sounds when the AudioManager can be accessed
        if (AudioManager.Singleton != null)
        {
            AudioManager.Singleton.PlaySfx(AudioTypes.CUCKOO, eggSpawn.crackTone, eggSpawn.crackEggHappyCrab32);
        }

        currentHit++;

        // By hitting our target we want to change the rotation of our ANIMATOR
        targetAnimator.SetTrigger(rotateLeft ? eggRotateLeftAnimation : eggRotateRightAnimation);
        // Alternates the wobble direction on each hit, so hits go right, left, right and so on
        // starting from the initial false.
        rotateLeft = !rotateLeft; // make sure to apply changes in our bool after we hit the egg

        // Run through our stages! Once we have the required number of hits, we want to move to the next state!
        int requiredHitCount = eggStates[currentState].hitsRequired;
        if (currentHit >= requiredHitCount)
        {
            // Get our next state! If we have reached the maximum index range of our state array, we want to 'COMPLETE THE TASK'
            if(currentHit == requiredHitCount)
            {
                // Example: with three stages, reaching the required hits on stage index 2 makes 2
                // + 1 >= 3 true and completes the task.
                if (currentState + 1 >= eggStates.Length) // If we have reached the max index range AND the amount of hits required
                {
                    if(AudioManager.Singleton != null)
                    {
                        AudioManager.Singleton.PlaySfx(AudioTypes.SFX, eggSpawn.crackTone, eggSpawn.crackEggHappy);
                    }

                    ShowNextEggState(false);
                    StartCoroutine(CompleteTask());
                }
                else
                {
                    // Play an egg crack sound, randomly picked from our SFXs
                    if(AudioManager.Singleton != null)
                    {
                        // eggCrackSfxs must hold at least one clip, since Random.Range over an
                        // empty array yields index 0 and throws.
                        AudioManager.Singleton.PlaySfx(AudioTypes.VOICE, eggSpawn.crackTone, eggCrackSfxs[UnityEngine.Random.Range(0, eggCrackSfxs.Length)]);
                    }

                    ShowNextEggState(false);
                }
            }
            else
            {
                ShowNextEggState(false);
            }

            currentHit = 0;
            currentState++;
        }
        else
        {
            // Play an egg crack sound, randomly picked from our SFXs
            if(AudioManager.Singleton != null)
            {
                AudioManager.Singleton.PlaySfx(AudioTypes.VOICE, eggSpawn.crackTone, eggCrackSfxs[UnityEngine.Random.Range(0, eggCrackSfxs.Length)]);
            }
        }
    }

    // The below two methods (ShowNextEggState + CompleteTask) set game object state and sync state with the server!
    private void ShowNextEggState(bool reset)
    {
        // EggStates is a struct, so this is a copy; it works only because SetSafeActive changes
        // the referenced GameObjects, not the struct.
        EggStates eggState = eggStates[currentState];
        eggState.SetSafeActive(false);

        int nextState = currentState + 1;
        if (!reset && currentState + 1 < eggStates.Length)
        {
            eggStates[nextState].SetSafeActive(true);
        }

        // The stage sent over the network is currentState + 1 even on the last stage, so receivers
        // see a value equal to the stage count there.
        GodEventManager.Instance.Event_CheFle_Stage(eggSpawn.info.index, nextState);

        if (reset)
        {
            ResetDrag();
        }
    }

    /// <summary>
    /// The spawn is destroyed on the network before the 0.75 second wait, then the panel closes
    /// instantly.
    /// </summary>
    private IEnumerator CompleteTask()
    {
        ResetDrag();
        PhotonNetwork.Destroy(eggSpawn.gameObject);
        yield return new WaitForSeconds(0.75f);
        ClosePanel(instant: true);
    }

    private void PickupHammer()
    {
        UIController.Instance.PlayLocalSound(AudioTypes.MENU, "hammerPickup");
        hammer.PointerDown.Invoke(null);
    }

    private void ReleaseHammer()
    {
        hammer.PointerUp.Invoke(null);
    }

    public void OnGamepadConnected()
    {
        PlayerControllerBase_TPS instance = PlayerControllerBase_TPS.Instance;
        ((IVisualController)instance.Controller).Look.SetRawInput(Vector2.zero);
        instance.Controller.ResetInput(RawInputActions.Look, RawInputActions.Move);
        instance.Closed_Chat();
        PhotonPlayer_TPS.Data.Value_UI.CHAT_DEBUG = false;
        PlayerControllerBase_TPS.UI_COODINATION = false;
    }

    public void OnGamepadDisconnected(bool closingPanel)
    {
        UIController.Instance.Close_GameTouch();
    }

    public void OnGamepadUpdate()
    {
        if (!IN_GAME_MAIN_CAMERA.Instance.isBulletTime5_11 && InputManager_Legacy.key_tap[KeyAction.Skill_S.Key()])
        {
            UIController.Instance.ChatDebuggingControl.Click_change_UI();
        }
    }
}
