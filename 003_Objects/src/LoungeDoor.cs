/*
 * Drives one numbered lounge door. A click toggles it between Open and Closed, and a hold on a
 * closed door toggles DoNotDisturb through LoungeDoorHandler. OpenDoor and CloseDoor set the
 * icons, position and animator for the new state, and after the first change they also report
 * movement and, unless marked remote, tell the knock handlers an exit happened. Update polls the
 * handler's CheckDoorStateValidity at random 0.2–0.5 s intervals, and that check may rewrite state
 * directly. Update also watches a tracked actor until it crosses the doorway. Initialize must run
 * before Start, which enables interaction and records the rest position.
 */
using System;
using APIs.Animations;
using APIs.DragAndDrop;
using Coffee.UIExtensions;
using TMPro;
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.CommonHandlers;
using UnityEngine;
using Random = UnityEngine.Random;

public class LoungeDoor:MonoBehaviour
{
    /// <summary>
    /// Open and Closed toggle by click; DoNotDisturb is switched through the handler's
    /// DNDToggleDoor, and a click does nothing while in it.
    /// </summary>
    public enum DoorState
    {
        Open, Closed, DoNotDisturb
    }

    /// <summary>
    /// Its first letter, lowercased, is sent with movement updates (Upwards gives "u"), and the
    /// handler relies on this declaration order, treating values before Leftwards as vertical.
    /// </summary>
    public enum Direction
    {
        Upwards, Downwards, Leftwards, Rightwards
    }

    public Interactable interactable;
    public EdgeCollider2D roomCollider;
    public Animator animator;
    public DoorState state;
    /// <summary>
    /// Set by the handler's CheckDoorStateValidity when any remote player is moving on screen, and
    /// cleared by CloseDoor.
    /// </summary>
    public bool someoneLeaving;
    public Direction insideToOutsideDirection;
    public float walkAnimDist;
    /// <summary>
    /// Point sent with movement updates when this door opens or closes; Start derives dest from it.
    /// </summary>
    public Vector2 start;
    /// <summary>
    /// Starts 0.1 units from start against the door's up axis; the handler overwrites one axis of
    /// it when a remote player joins.
    /// </summary>
    internal Vector2 dest;
    public int doorIndex;

    /// <summary>
    /// While positive, Update counts it down and defers the crossing check.
    /// </summary>
    private float _startMovingThroughTimer;
    /// <summary>
    /// Countdown to the next CheckDoorStateValidity call, reset to a random 0.2–0.5 s each time it
    /// runs out.
    /// </summary>
    internal float _updateShadowTimer;
    private float _enableMovementTimer;
    /// <summary>
    /// Animator parameter hashes computed once for all doors, so SetTrigger avoids a string lookup
    /// per call.
    /// </summary>
    private static readonly int Fake = Animator.StringToHash("Fake");
    private static readonly int CloseDoorT = Animator.StringToHash("CloseDoor");
    private static readonly int OpenDoorT = Animator.StringToHash("OpenDoor");
    /// <summary>
    /// Actor that Update watches until it crosses the threshold; CloseDoor also reads and clears
    /// it.
    /// </summary>
    private EntityReference _movingThroughTarget;
    /// <summary>
    /// Captured in Start; OpenDoor and CloseDoor snap the door back to it, and Update measures
    /// crossing thresholds from it.
    /// </summary>
    private Vector3 _initialPosition;
    /// <summary>
    /// False until the first OpenDoor or CloseDoor, so that first change skips the network and
    /// logging block and stays local.
    /// </summary>
    private bool stateStarted = false;

    /// <summary>
    /// Called from LoungeDoorHandler.Awake with the door's array position, before Start; the label
    /// on child 1 shows the one-based number, so door 0 reads 1.
    /// </summary>
    public void Initialize(int myIndex)
    {
        doorIndex = myIndex;
        transform.GetChild(1).GetComponent<TMP_Text>().text = (myIndex + 1).ToString();
        
        MasterRenderOrderController.Instance.Register(gameObject);
        
        // Interaction stays off until Start has coloured the icons and enables it.
        interactable.Enable = false;
        
        interactable.OnClick += () =>
        {
            // A click in DoNotDisturb matches no case and is ignored; the sound plays only when
            // the player has no vehicle.
            switch (state)
            {
                case DoorState.Open:
                    if(!App.Realtime.PlayerHasVehicle) AudioHandler.Get().PlaySfx(ESoundFX.extra_PowerDownFAST);
                    
                    CloseDoor();
                    break;
                case DoorState.Closed:
                {
                    if(!App.Realtime.PlayerHasVehicle) AudioHandler.Get().PlaySfx(ESoundFX.extra_PowerDownFAST);

                    OpenDoor();
                    break;
                }
            }
        };
        
        // Hold applies only to a closed door or one in DoNotDisturb. Reset runs before the toggle
        // so the same press does not also count as a click.
        interactable.OnHold += () =>
        {
            if(state != DoorState.Closed && state != DoorState.DoNotDisturb) return;
            
            interactable.Reset();
            ToggleDND();
        };
    }

    private void Start()
    {
        _updateShadowTimer = 0f;
        
        // With up (0,1) and start (2,3), dest becomes (2, 2.9).
        dest = start - (Vector2) transform.up * 0.1f;
        
        // Icons start black; the handler's next validity check replaces these colours, since it
        // keeps a value only when it is already white.
        interactable.Highlight.color = Color.black;
        interactable.IconRed.color = Color.black;
        interactable.IconWhite.color = Color.black;
        interactable.IconDND.color = Color.black;
        
        interactable.Icon.gameObject.SetActive(true);
        interactable.IconDND.gameObject.SetActive(false);
        interactable.IconRed.gameObject.SetActive(false);
        
        interactable.Enable = true;
        
        // A door authored as DoNotDisturb goes through ToggleDND, whose DoNotDisturb branch turns
        // it Closed, so the next line then fires the close trigger too.
        if (state == DoorState.DoNotDisturb) ToggleDND();
        if (state == DoorState.Closed) animator.SetTrigger(CloseDoorT);
        
        // Recorded after the state setup as the rest position that every later open or close snaps
        // back to.
        _initialPosition = transform.position;
        _updateShadowTimer = 0f;
    }

    private void Update()
    {
        // Every door runs this poll, and each call rechecks all doors, not just this one.
        if (_updateShadowTimer > 0f)
            _updateShadowTimer -= Time.deltaTime;
        else
        {
            _updateShadowTimer = Random.Range(0.2f, 0.5f);
            LoungeDoorHandler.Instance.CheckDoorStateValidity();
        }
        
        if (_startMovingThroughTimer > 0f)
        {
            _startMovingThroughTimer -= Time.deltaTime;
        }
        else if(_movingThroughTarget != null)
        {
            // Each case fires once the actor passes 0.1 units beyond the collider offset, measured
            // from the rest position along the outward axis; for Upwards with rest y 2 and offset
            // y 0.5 the threshold is y 2.6.
            switch(insideToOutsideDirection)
            {
                case Direction.Upwards:
                    if (_movingThroughTarget.Actor.transform.position.y > roomCollider.offset.y + 0.1f + _initialPosition.y)
                    {
                        String currSceneName = App.Scenes.CurrentScene;
                        // In the lounge scene the actor's layer property is set with true;
                        // elsewhere its sort order is first locked to minus doorIndex times 1000,
                        // so door 3 gives -3000, and the property is set with false.
                        if (currSceneName == SceneName.Lounge)
                        {
                            _movingThroughTarget.Actor.GetComponent<SpriteOutlineFlicker>()?.ChangeLayerProperty(true);
                        }
                        else
                        {
                            int realOrder = -doorIndex * 1000;
                            _movingThroughTarget.Actor.GetComponent<SpriteOutlineFlicker>()?.SetLockedLayerOrder(realOrder);
                            _movingThroughTarget.Actor.GetComponent<SpriteOutlineFlicker>()?.ChangeLayerProperty(false);
                        }
                        
                        // OpenDoor leaves the target in place, so it is nulled right after to stop
                        // the crossing check from firing again.
                        OpenDoor();
                        
                        _movingThroughTarget = null;
                    }
                    break;
                // Same handling as Upwards, mirrored: it fires once the actor is below the
                // threshold.
                case Direction.Downwards:
                    if (_movingThroughTarget.Actor.transform.position.y < roomCollider.offset.y - 0.1f + _initialPosition.y)
                    {
                        String currSceneName = App.Scenes.CurrentScene;
                        if (currSceneName == SceneName.Lounge)
                        {
                            _movingThroughTarget.Actor.GetComponent<SpriteOutlineFlicker>()?.ChangeLayerProperty(true);
                        }
                        else
                        {
                            int realOrder = -doorIndex * 1000;
                            _movingThroughTarget.Actor.GetComponent<SpriteOutlineFlicker>()?.SetLockedLayerOrder(realOrder);
                            _movingThroughTarget.Actor.GetComponent<SpriteOutlineFlicker>()?.ChangeLayerProperty(false);
                        }

                        OpenDoor();
                        
                        _movingThroughTarget = null;
                    }
                    break;
                // Horizontal cases compare x against the collider's x offset in the same way.
                case Direction.Leftwards:
                    if (_movingThroughTarget.Actor.transform.position.x < roomCollider.offset.x - 0.1f + _initialPosition.x)
                    {
                        String currSceneName = App.Scenes.CurrentScene;
                        if (currSceneName == SceneName.Lounge)
                        {
                            _movingThroughTarget.Actor.GetComponent<SpriteOutlineFlicker>()?.ChangeLayerProperty(true);
                        }
                        else
                        {
                            int realOrder = -doorIndex * 1000;
                            _movingThroughTarget.Actor.GetComponent<SpriteOutlineFlicker>()?.SetLockedLayerOrder(realOrder);
                            _movingThroughTarget.Actor.GetComponent<SpriteOutlineFlicker>()?.ChangeLayerProperty(false);
                        }

                        OpenDoor();
                        
                        _movingThroughTarget = null;
                    }
                    break;
                case Direction.Rightwards:
                    if (_movingThroughTarget.Actor.transform.position.x > roomCollider.offset.x + 0.1f + _initialPosition.x)
                    {
                        String currSceneName = App.Scenes.CurrentScene;
                        if (currSceneName == SceneName.Lounge)
                        {
                            _movingThroughTarget.Actor.GetComponent<SpriteOutlineFlicker>()?.ChangeLayerProperty(true);
                        }
                        else
                        {
                            int realOrder = -doorIndex * 1000;
                            _movingThroughTarget.Actor.GetComponent<SpriteOutlineFlicker>()?.SetLockedLayerOrder(realOrder);
                            _movingThroughTarget.Actor.GetComponent<SpriteOutlineFlicker>()?.ChangeLayerProperty(false);
                        }

                        OpenDoor();
                        
                        _movingThroughTarget = null;
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Moves the door to Open from any state; remote marks a change that came from the network, so
    /// the exit is not sent back out.
    /// </summary>
    public void OpenDoor(bool remote = false)
    {
        // Leaving DoNotDisturb plays the power-down sound, again only without a vehicle.
        if(state == DoorState.DoNotDisturb && !App.Realtime.PlayerHasVehicle) AudioHandler.Get().PlaySfx(ESoundFX.extra_PowerDownFAST);
        
        // Skipped for DoNotDisturb and for the very first state change; any exception in the
        // network calls is logged and swallowed so the local update below still runs.
        if(state != DoorState.DoNotDisturb && stateStarted == true)
        {
            try
            {
                // notify others
                App.MasterHandler.LocalPlayer.SetIsMoving(start, insideToOutsideDirection.ToString().Substring(0, 1).ToLower());

                // tell lounge knocker I am opening the door
                if (!remote) App.MasterHandler.KnockHandlers.ExitDoor(doorIndex);
            }
            catch (Exception e)
            {
                AppLogger.LogError(e);
            }
        }

        stateStarted = true;
        
        interactable.Icon.gameObject.SetActive(true);
        interactable.IconDND.gameObject.SetActive(false);
        interactable.IconRed.gameObject.SetActive(false);

        // State, position and animator change after the network block, so they apply even when
        // that block failed.
        state = DoorState.Open;
        transform.position = _initialPosition;
        animator.SetTrigger(OpenDoorT);
    }

    /// <summary>
    /// Moves the door to Closed; the network and logging block runs only when leaving Closed or
    /// DoNotDisturb after the first change, so closing an Open door has no side effects.
    /// </summary>
    public void CloseDoor(bool remote = false)
    {
        if(state != DoorState.Open && stateStarted == true)
        {
            try
            {
                // With a tracked actor, the log row ends with its Id and the actor is released;
                // without one, the local player is sent to start with direction "s" and the row
                // ends with "no".
                if (_movingThroughTarget != null)
                {
                    // notify others
                    if(state == DoorState.DoNotDisturb)   
                        _movingThroughTarget.Actor.GetComponent<PlayerMovement>()?.SetIsMoving(start, insideToOutsideDirection.ToString().Substring(0, 1).ToLower());
                    
                    // The eighth column is 15 times the one-based door number, so door 2 logs
                    // "45".
                    AppLogger.LogSheets(new[]
                        {
                            App.Realtime.Authorization[0],
                            App.Realtime.DisplayName,
                            DateTime.Now.ToString("O"),
                            "Knock Knock: Send Room",
                            "Description : Knock knock send Room",
                            "PM_ID : 8510",
                            "2",
                            $"{15 * (doorIndex + 1)}",
                            "",
                            "",
                            _movingThroughTarget.Id,
                        },
                        AppLogger.SheetV1.KnockKnockSendRoom);
                    
                    _movingThroughTarget = null;
                }
                else
                {
                    App.MasterHandler.LocalPlayer.SetIsMoving(start, "s");
                    AppLogger.LogSheets(new[]
                        {
                            App.Realtime.Authorization[0],
                            App.Realtime.DisplayName,
                            DateTime.Now.ToString("O"),
                            "Knock Knock: Send Room",
                            "Description : Knock knock send Room",
                            "PM_ID : 8510",
                            "2",
                            $"{15 * (doorIndex + 1)}",
                            "",
                            "",
                            "no",
                        },
                        AppLogger.SheetV1.KnockKnockSendRoom);
                }

                if (!remote) App.MasterHandler.KnockHandlers.ExitDoor(doorIndex);
            }
            catch (Exception e)
            {
                AppLogger.LogError(e);
            }
        }

        stateStarted = true;
        
        interactable.Icon.gameObject.SetActive(true);
        interactable.IconDND.gameObject.SetActive(false);
        interactable.IconRed.gameObject.SetActive(false);
        
        state = DoorState.Closed;
        // Closing clears someoneLeaving until the next validity check recomputes it.
        someoneLeaving = false;
        transform.position = _initialPosition;
        animator.SetTrigger(CloseDoorT);
    }
    
    /// <summary>
    /// Notifies the tutorial listener first, then lets the handler switch between Closed and
    /// DoNotDisturb; an Open door is left unchanged there.
    /// </summary>
    public void ToggleDND()
    {
        ForTutorialListener.Instance.OnLoungeDoorsClicked();
        LoungeDoorHandler.Instance.DNDToggleDoor(doorIndex);
    }

    /// <summary>
    /// Logs a room-send row for another player passing through; empty ids and the local player's
    /// own id are skipped, and a logging failure is only reported.
    /// </summary>
    public void Exit(string playerId)
    {
        if(!String.IsNullOrEmpty(playerId) && playerId != App.Realtime.Uid)
        {
            try
            {
                AppLogger.LogSheets(new[]
                    {
                        App.Realtime.Authorization[0],
                        App.Realtime.DisplayName,
                        DateTime.Now.ToString("O"),
                        "Knock Knock: Send Room",
                        "Description : Knock knock send Room",
                        "PM_ID : 8510",
                        "2",
                        $"{15 * (doorIndex + 1)}",
                        "",
                        "",
                        playerId,
                    },
                    AppLogger.SheetV1.KnockKnockSendRoom);
            }catch(Exception e)
            {
                AppLogger.LogError(e);
            }
        }
    }
}
