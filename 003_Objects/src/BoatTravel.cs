/*
 * Runs a single ferry that shuttles between a north and a south port and carries the local player
 * across. FixedUpdate drives everything. It waits for the local player to load and does a one-time
 * reset. After that it binds or unbinds the player from dock collider overlaps, counts down
 * departure waits while the moving flag is set, steps the boat toward its target and finishes
 * landings in ArriveBoat. The moving flag and port side can also be set from outside through the
 * public setters, and the owning client clears the moving flag for everyone with a buffered RPC
 * when a landing ends.
 */
using Managers.GameManagers;
using UnityEngine;
using Photon.Pun;
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;

public class BoatTravel : MonoBehaviour
{
    /// <summary>
    /// Singleton reference set by the first instance to wake; that instance survives scene loads,
    /// and later copies destroy their own game object.
    /// </summary>
    public static BoatTravel Instance;

    [SerializeField] private Animator animator;
    [SerializeField] private float secondsUntilFirstDeparture;
    [SerializeField] private float secondsBetweenDepartures;

    /// <summary>
    /// Dock positions in world space; FixedUpdate tells north from south by comparing
    /// targetBoatPosition for equality with each, so the two must differ.
    /// </summary>
    [SerializeField] private Vector3 NorthBoatPosition;
    [SerializeField] private Vector3 SouthBoatPosition;

    /// <summary>
    /// Dock trigger areas: the player's capsule overlap with them decides boarding, and each
    /// carries a ColliderPointHolder used to pick the exit point.
    /// </summary>
    [SerializeField] private GameObject NorthCollider;
    [SerializeField] private GameObject SouthCollider;
    [SerializeField] private float boundDistance = 2.0f;

    private bool isBoatAtNorthPort;
    private bool isBoatMoving;
    /// <summary>
    /// True while the local player rides this boat; set by BindToBoat or the first-run path in
    /// FixedUpdate, cleared by UnbindFromBoat.
    /// </summary>
    private bool isBound;
    /// <summary>
    /// Stays false until ResetBoat runs or FixedUpdate finds the local player already aboard with
    /// no boat id; until then FixedUpdate only keeps both colliders off.
    /// </summary>
    private bool isReset;
    /// <summary>
    /// Set by DisableBoat and cleared nowhere in this class, so once set FixedUpdate does nothing
    /// and ResetBoat leaves the colliders off.
    /// </summary>
    private bool isDisabled;

    /// <summary>
    /// Boat speed in units per second, applied per fixed step in MoveBoat; it is 0 until
    /// SetBoatMaxDistanceDelta is called.
    /// </summary>
    private float maxDistanceDeltaBoat;
    /// <summary>
    /// Seconds accumulated while the moving flag is set; a departure subtracts its wait instead of
    /// zeroing, so leftover time carries into the next wait.
    /// </summary>
    private float startMovingTimer;
    private float boatDuration;
    /// <summary>
    /// Seconds spent sitting at a port while the moving flag is set; reset to 0 whenever a landing
    /// completes.
    /// </summary>
    private float landingTimer;

    private Transform boatPosition;
    private Vector3 currentBoatPosition;
    private Vector3 targetBoatPosition;

    public void SetIsBoatAtNorthPort(bool north) => isBoatAtNorthPort = north;
    public void SetBoatIsMoving(bool moving) => isBoatMoving = moving;
    /// <summary>
    /// A delta of 0 makes the float division give positive infinity, or NaN if both ports coincide.
    /// </summary>
    public void SetBoatMaxDistanceDelta(float maxDistanceDelta)
    {
        maxDistanceDeltaBoat = maxDistanceDelta;
        boatDuration = (Vector3.Distance(NorthBoatPosition, SouthBoatPosition)) / maxDistanceDeltaBoat;
    }
    public float GetBoatDuration() => boatDuration;
    public bool GetBoatIsMoving() => isBoatMoving;
    /// <summary>
    /// Both getters read isBoatAtNorthPort: when it is true the trip is reported as south to north,
    /// otherwise north to south.
    /// </summary>
    public Vector3 GetFromPosition() => isBoatAtNorthPort ? SouthBoatPosition : NorthBoatPosition;
    public Vector3 GetToPosition() => isBoatAtNorthPort ? NorthBoatPosition : SouthBoatPosition;

    private void Awake()
    {
        // Destroy takes effect only after the current frame, so a duplicate still runs the rest of
        // Awake and moves itself to the north port.
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }

        // boatPosition is private and not serialized, so on a fresh instance this lookup runs; if
        // no active object has that name, GameObject.Find returns null and GetComponent throws.
        if (boatPosition == null)
        {
            GameObject defaultCoreBoatPosition = GameObject.Find("DefaultCoreBoatPosition");
            boatPosition = defaultCoreBoatPosition.GetComponent<Transform>();
        }

        currentBoatPosition = boatPosition.localPosition;
        targetBoatPosition = NorthBoatPosition;

        gameObject.GetComponent<Transform>().position = NorthBoatPosition;
        // Travel time in seconds as distance over speed per second, e.g. ports 20 units apart at 4
        // units per second give 5 seconds; it is recomputed whenever SetBoatMaxDistanceDelta
        // sets the speed.
        boatDuration = (Vector3.Distance(NorthBoatPosition, SouthBoatPosition)) / maxDistanceDeltaBoat;
    }

    private void OnDestroy()
    {
        if (isBound)
        {
            UnbindFromBoat();
        }
    }

    /// <summary>
    /// Puts the boat back at the north port, stopped, and marks it reset so FixedUpdate starts full
    /// processing; with explore true a bound player stays bound.
    /// </summary>
    public void ResetBoat(bool explore = false)
    {
        if (isBound && !explore)
        {
            UnbindFromBoat();
        }

        isReset = true;
        isBoatAtNorthPort = true;
        isBoatMoving = false;

        animator.SetBool("isMoving", false);

        targetBoatPosition = NorthBoatPosition;
        boatPosition.localPosition = NorthBoatPosition;
        currentBoatPosition = boatPosition.localPosition;

        gameObject.GetComponent<Transform>().position = NorthBoatPosition;

        if (!isDisabled)
        {
            NorthCollider.SetActive(true);
            SouthCollider.SetActive(false);
        }
    }

    public void DisableBoat()
    {
        isDisabled = true;
        NorthCollider.SetActive(false);
        SouthCollider.SetActive(false);
    }

    private void FixedUpdate()
    {
        // Binding and disembarking read the local PlayerAvatarView, so nothing runs before the
        // local player has loaded.
        if (isDisabled || !ExperienceHandler.Instance.LocalPlayerHasLoaded)
            return;

        PlayerAvatarView local = PlayerHandler.Instance.LocalPlayerView;

        // First-run path: a local player already in the Boat state with boat id -1 is marked bound
        // and the boat snaps north. BindToBoat is not called, so no details are sent and the audio
        // does not change.
        if (!isReset)
        {
            NorthCollider.SetActive(false);
            SouthCollider.SetActive(false);

            if (local != null &&
                local.CurrentState == PlayerState.Boat &&
                local.CurrentBoatId == -1)
            {
                isBound = true;
                isReset = true;
                targetBoatPosition = NorthBoatPosition;
                boatPosition.localPosition = NorthBoatPosition;
                gameObject.GetComponent<Transform>().position = NorthBoatPosition;
            }
            return;
        }

        CheckToBindPlayer();

        // The timer advances only while the moving flag is set, and ArriveBoat runs on each such
        // step to detect landings.
        if (isBoatMoving)
            startMovingTimer += Time.fixedDeltaTime;

        if (isBoatMoving)
        {
            ArriveBoat();
        }

        // A boat aiming north waits secondsUntilFirstDeparture and one aiming south waits
        // secondsBetweenDepartures. Example: with a 3 second wait and a 0.02 second fixed step,
        // the timer reaches 3.0 after 150 steps, the boat departs and the timer drops back to
        // about 0.
        if (targetBoatPosition == NorthBoatPosition)
        {
            if (isBoatMoving && startMovingTimer >= secondsUntilFirstDeparture)
            {
                bool isPlayerClose = false;

                // A bound player stays aboard only within 5 units of the boat and with the Boat
                // interactable group current; otherwise they are unbound before departure.
                if (local != null &&
                    Vector3.Distance(local.transform.position, gameObject.transform.position) <= 5.0f &&
                    isBound &&
                    GameManager.Local.CurrentInteractableGroup == InteractableGroup.Boat)
                    isPlayerClose = true;

                if (!isPlayerClose && isBound)
                {
                    UnbindFromBoat();
                }
                DepartBoat();
                startMovingTimer -= secondsUntilFirstDeparture;
            }
        }
        else if (targetBoatPosition == SouthBoatPosition)
        {
            // This check uses distance alone, without the isBound and interactable group
            // conditions of the north branch.
            if (isBoatMoving && startMovingTimer >= secondsBetweenDepartures)
            {
                bool isPlayerClose = local != null &&
                    Vector3.Distance(local.transform.position, gameObject.transform.position) <= 5.0f;

                if (!isPlayerClose && isBound)
                {
                    UnbindFromBoat();
                }
                DepartBoat();
                startMovingTimer -= secondsBetweenDepartures;
            }
        }

        // Unity's Vector3 comparison is approximate and MoveTowards lands exactly on the target,
        // so stepping stops once the target is reached.
        if (currentBoatPosition != targetBoatPosition)
            MoveBoat();
    }

    private void CheckToBindPlayer()
    {
        if (!ExperienceHandler.Instance.LocalPlayerHasLoaded)
            return;

        PlayerAvatarView local = PlayerHandler.Instance.LocalPlayerView;

        // A bound player is released when their state has left Boat while their boat id still
        // matches this boat's PhotonView.
        if (isBound)
        {
            if (local != null &&
                local.CurrentState != PlayerState.Boat &&
                local.CurrentBoatId == gameObject.GetComponent<PhotonView>().ViewID)
            {
                UnbindFromBoat();
            }
        }
        else if (!isBound && isReset)
        {
            // Branches are tried in order. While the boat is stopped, overlapping the north dock
            // binds when the target is north and unbinds when it is south, and overlapping the
            // south dock binds when the target is south. The last branch unbinds at any time when
            // the player is more than 5 units away yet still holds this boat's id.
            if (NorthCollider.GetComponent<BoxCollider2D>().bounds.Intersects(local.gameObject.GetComponent<CapsuleCollider2D>().bounds) &&
                targetBoatPosition == NorthBoatPosition &&
                !isBoatMoving)
            {
                BindToBoat();
            }
            else if (NorthCollider.GetComponent<BoxCollider2D>().bounds.Intersects(local.gameObject.GetComponent<CapsuleCollider2D>().bounds) &&
                targetBoatPosition == SouthBoatPosition &&
                !isBoatMoving)
            {
                UnbindFromBoat();
            }
            else if (SouthCollider.GetComponent<BoxCollider2D>().bounds.Intersects(local.gameObject.GetComponent<CapsuleCollider2D>().bounds) &&
                targetBoatPosition == (SouthBoatPosition) &&
                !isBoatMoving)
            {
                BindToBoat();
            }
            else if (local != null && Vector3.Distance(local.transform.position, gameObject.transform.position) > 5.0f &&
                local.CurrentBoatId == gameObject.GetComponent<PhotonView>().ViewID)
            {
                UnbindFromBoat();
            }
        }
    }

    /// <summary>
    /// Moves at most maxDistanceDeltaBoat times the fixed step without overshooting; at 4 units per
    /// second and 0.02 second steps that is 0.08 units per call. The world position then mirrors
    /// boatPosition's local position.
    /// </summary>
    public void MoveBoat()
    {
        boatPosition.localPosition = Vector3.MoveTowards(
            boatPosition.localPosition, targetBoatPosition,
            maxDistanceDeltaBoat * Time.fixedDeltaTime);

        currentBoatPosition = boatPosition.localPosition;
        gameObject.GetComponent<Transform>().position = currentBoatPosition;
    }

    /// <summary>
    /// Registers this boat's PhotonView id and the current port side on the local player, then
    /// mutes general SFX and starts the unmuted boat loop; UnbindFromBoat reverses the audio.
    /// </summary>
    internal void BindToBoat()
    {
        isBound = true;

        PlayerAvatarView local = PlayerHandler.Instance.LocalPlayerView;
        local.SetBoatDetails(
            gameObject.GetComponent<PhotonView>().ViewID,
            isBoatAtNorthPort);

        GamePlayAudioManager.Instance.SetSFXMute(true);
        GamePlayAudioManager.Instance.PlayLoopBoatMoving();
        GamePlayAudioManager.Instance.SetLoopBoatMovingMute(false);
    }

    /// <summary>
    /// Clears the bound flag first, then asks the local player to disembark through
    /// RPC_DisembarkBoat with an exit point and side.
    /// </summary>
    private void UnbindFromBoat()
    {
        isBound = false;

        PlayerAvatarView local = PlayerHandler.Instance.LocalPlayerView;
        Vector3 exitPosition = new Vector3(0, 0, 0);
        Collider2D northCollider = NorthCollider.GetComponent<Collider2D>();
        Collider2D southCollider = SouthCollider.GetComponent<Collider2D>();

        // The exit point comes from whichever dock collider the player's capsule overlaps, north
        // checked first; with no overlap it stays at the origin.
        if (northCollider.bounds.Intersects(local.gameObject.GetComponent<CapsuleCollider2D>().bounds))
        {
            exitPosition =
                NorthCollider.GetComponent<ColliderPointHolder>()
                    .GetColliderBoundPoint(local.gameObject, boundDistance);
        }
        else if (southCollider.bounds.Intersects(
            local.gameObject.GetComponent<CapsuleCollider2D>().bounds))
        {
            exitPosition =
                SouthCollider.GetComponent<ColliderPointHolder>()
                    .GetColliderBoundPoint(local.gameObject, boundDistance);
        }

        // The side comes from comparing the player's world x with the boat's local x.
        bool standingAtNorth =
            local.transform.position.x < GetComponent<Transform>().localPosition.x;

        local.RPC_DisembarkBoat(
            gameObject.GetComponent<PhotonView>().ViewID,
            exitPosition,
            standingAtNorth,
            isBoatAtNorthPort);

        GamePlayAudioManager.Instance.SetSFXMute(false);
        GamePlayAudioManager.Instance.SetLoopBoatMovingMute(true);
    }

    /// <summary>
    /// Heads for the port opposite isBoatAtNorthPort, starts the moving animation and closes both
    /// docks for the trip.
    /// </summary>
    private void DepartBoat()
    {
        isBoatMoving = true;
        targetBoatPosition = isBoatAtNorthPort ? SouthBoatPosition : NorthBoatPosition;
        animator.SetBool("isMoving", true);
        NorthCollider.SetActive(false);
        SouthCollider.SetActive(false);
    }

    /// <summary>
    /// Each fixed step at a port adds to landingTimer. While the timer is within boatDuration plus
    /// 0.2 seconds and the animator still says moving, BoatIdle plays; otherwise the landing
    /// finishes. Example: with boatDuration 5 this happens after about 5.2 seconds, or on the first
    /// step if the animator flag is already false.
    /// </summary>
    public void ArriveBoat()
    {
        if (GetComponent<Transform>().position == NorthBoatPosition)
        {
            landingTimer += Time.fixedDeltaTime;

            if (landingTimer <= boatDuration + 0.2f && animator.GetBool("isMoving"))
                animator.Play("BoatIdle");
            else
            {
                animator.SetBool("isMoving", false);
                landingTimer = 0.0f;

                // Only the owner of the PhotonView broadcasts the stopped state, buffered so
                // clients that join later receive it; the port flag and colliders change locally
                // on every client.
                if (GetComponent<PunCustomCallbacks>() != null &&
                    GetComponent<PunCustomCallbacks>().PhotonView != null &&
                    GetComponent<PunCustomCallbacks>().PhotonView.IsMine)
                    GetComponent<PunCustomCallbacks>()
                        .PhotonView.RPC("RPC_SetBoatMoving", Photon.Pun.RpcTarget.AllBuffered, false);
                isBoatAtNorthPort = true;
                NorthCollider.SetActive(true);
                SouthCollider.SetActive(false);
            }
        }
        else if (GetComponent<Transform>().position == SouthBoatPosition)
        {
            landingTimer += Time.fixedDeltaTime;

            if (landingTimer <= boatDuration + 0.2f && animator.GetBool("isMoving"))
                animator.Play("BoatIdle");
            else
            {
                animator.SetBool("isMoving", false);
                landingTimer = 0.0f;

                if (gameObject.GetComponent<PunCustomCallbacks>() != null &&
                    gameObject.GetComponent<PunCustomCallbacks>().PhotonView.IsMine)
                    gameObject.GetComponent<PunCustomCallbacks>()
                        .PhotonView.RPC("RPC_SetBoatMoving", Photon.Pun.RpcTarget.AllBuffered, false);
                isBoatAtNorthPort = false;
                NorthCollider.SetActive(false);
                SouthCollider.SetActive(true);
            }
        }
    }
}
