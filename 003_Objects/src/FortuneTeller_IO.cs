/*
 * Runs a wiping minigame in which the player rubs stains off a cloth over a crystal ball. Each
 * frame, Update hit-tests the mouse or gamepad cursor against each stain and passes at most one
 * hit to Wipe. Wipe uses GetWipeableElement to throttle repeat wipes, lowers the stain's alpha and
 * plays a sound. CheckWinCondition then counts the task as done and starts C_BallFade, which
 * raises the ball's CanvasGroup alpha. OnEnable restores the ball, cloth, stains and portrait so
 * the panel can be reopened, and it schedules the panel's destruction once the local
 * completed-task count rises.
 */
using Managers.GameManagers;
using System.Collections;
using System.Linq;
using Objects;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;
using static Utils;

/// <summary>
/// Controls the Wipeable Cloth minigame in the Fortune Teller Panel
/// </summary>
public partial class FortuneTeller_IO : DraggableTaskPanel, GamepadCursor.IGamepadCursor
{
    // Variables ---------------------------------------------------------------------------

    private const float WIPE_REMOVAL_RATE = 0.1f;

    /// <summary>
    /// Seconds for a cloth fade; nothing shown in this class reads it.
    /// </summary>
    [Header("Cloth/Stains")]
    private const float CLOTH_FADE_TIME = .5f;
    [SerializeField] private Image cloth;
    /// <summary>
    /// Stains to be wiped; their per-stain wipe time and position are reset each time the panel is
    /// enabled.
    /// </summary>
    [SerializeField] private WipeableElement[] stains;
    [SerializeField] private AudioClip[] audoClipWipes;

    [Header("Globe")]
    private const float BALL_FADE_TIME = 1f;
    [SerializeField] private CanvasGroup ball;
    /// <summary>
    /// Handle of the running ball fade; CheckWinCondition and Wipe start a fade only while it is
    /// null.
    /// </summary>
    private Coroutine ballFadeCoroutine;

    [Header("Revealed Player")]
    [SerializeField] private Image body;
    [SerializeField] private Image eyes;
    [SerializeField] private Image hat;
    [SerializeField] private Image clothes;
    [SerializeField] private TextMeshProUGUI playerName;
    /// <summary>
    /// Placeholder sprites shown by ResetRevealedPlayer before a player is revealed.
    /// </summary>
    [SerializeField] private Sprite emptyEyes;
    [SerializeField] private Sprite emptyClothes;
    [SerializeField] private Sprite emptyHats;

    [Header("Mouse")]
    [SerializeField] private float delayToWipeAgain;
    [Header("Gamepad")]
    [SerializeField] private float delayToWipeAgainGamepad;
    /// <summary>
    /// Cursor distance under which a gamepad wipe counts as the same spot and must wait
    /// delayToWipeAgainGamepad.
    /// </summary>
    [SerializeField] private float distanceToWipeAgainGamepad;

    private DraggableItem clothItem;
    private Vector3 clothPos;

    // Unity Methods -----------------------------------------------------------------------

    protected override void Awake()
    {
        base.Awake();
        // Includes inactive children so the cloth is found even when its object starts disabled.
        clothItem = GetComponentInChildren<DraggableItem>(true);
    }
    protected override void OnEnable()
    {
        base.OnEnable();

        // Hides the ball and makes every stain fully opaque, so a reopened panel starts a new
        // round.
        ball.alpha = 0f;
        cloth.enabled = false;
        cloth.color = cloth.color.Alpha(1f);

        foreach (WipeableElement stain in stains)
        {
            stain.lastWipePosition = null;
            stain.lastWipeTime = 0f;
            stain.Visual.enabled = true;
            stain.Visual.color = stain.Visual.color.Alpha(1f);
        }

        ResetRevealedPlayer();

        // Baseline count; the callback below fires only once the local participant completes more
        // tasks than this.
        int completedTasksBefore = GameManager.GetMyParticipantInfo().TasksCompleted;

        BubbleManager.AddEntry(RadioButton.Current_Player_Position.ToString(), () =>
        {
            return GameManager.GetMyParticipantInfo().TasksCompleted > completedTasksBefore;
        }, () =>
        {
            // Destroys the panel 1.5 seconds after the registered condition holds.
            TimeUtils.DelayExecution(this, Destroy, 1.5f);
        });
    }
    private void OnDisable()
    {
        // Clearing the tag on disable separates a closed panel from a tagged one.
        tag = "Untagged";

        if (IsGamepadConnected())
            GamepadCursor.instance?.RemoveCursor();
    }

    private void Update()
    {
        // The left mouse button gates wiping for both the mouse and the gamepad branch.
        bool haveToWipe = Input.GetMouseButton(0);

        if (gamepadConnected && haveToWipe)
        {
            // In a window the cursor maps onto the computed window size instead of the full
            // screen.
            int windowWidth = IsFullscreen() ? Screen.width : CalculateWidth();
            int windowHeight = IsFullscreen() ? Screen.height : CalculateHeight();

            if (Input.GetAxis($"Cursor Horizontal{playerID}") != 0f ||
                Input.GetAxis($"Cursor Vertical{playerID}") != 0f)
            {
                // Maps each stick axis from -1..1 onto 0..size, with Y inverted and raised 30
                // pixels; for example, axes (0, 0) in a 1920x1080 window give (960, 570).
                float cursorX = (Input.GetAxis($"Cursor Horizontal{playerID}") * 0.5f + 0.5f) * windowWidth;
                float cursorY = (Input.GetAxis($"Cursor Vertical{playerID}") * -0.5f + 0.5f) * windowHeight + 30f;

                // Hit-tests only when the stick moves the cursor, so a held stick at a fixed
                // position does not keep wiping.
                if (GamepadCursor.instance.CursorPosition != new Vector2(cursorX, cursorY))
                {
                    GamepadCursor.instance.CursorPosition = new Vector2(cursorX, cursorY);

                    // Measured from the panel's own transform, which the trigger test below treats
                    // as a screen point.
                    Vector2 _position = GamepadCursor.instance.CursorPosition - (Vector2)transform.position;
                    PointerEventData data = new PointerEventData(EventSystem.current) { position = _position };

                    for (int i = 0; i < stains.Length; i++)
                    {
                        // Passing a null camera suits a screen-space overlay canvas, and stains
                        // that are already disabled are skipped.
                        if (stains[i].Visual.enabled && RectTransformUtility.RectangleContainsScreenPoint(stains[i].Trigger, data.position, null))
                        {
                            // A repeat wipe within distanceToWipeAgainGamepad of the last spot
                            // must wait delayToWipeAgainGamepad; a wipe farther away, or the first
                            // wipe, waits 0.
                            float delay = stains[i].lastWipePosition != null && Vector2.Distance(data.position, (Vector2)stains[i].lastWipePosition) < distanceToWipeAgainGamepad ? delayToWipeAgainGamepad : 0f;
                            if (Time.time - stains[i].lastWipeTime >= delay)
                            {
                                Wipe(stains[i].Visual);
                                // At most one stain is wiped per frame, even where triggers
                                // overlap.
                                break;
                            }
                        }
                    }
                }
            }
        }

        // Wiping also needs the cloth item; the position comes from the gamepad cursor when one is
        // connected, otherwise from the mouse.
        if (haveToWipe && clothItem != null)
        {
            Vector2 mousePos = gamepadConnected ? GamepadCursor.instance.CursorPosition : (Vector2)Input.mousePosition;
            Vector2 _position = mousePos - (Vector2)transform.position;
            PointerEventData data = new PointerEventData(EventSystem.current) { position = _position };

            for (int i = 0; i < stains.Length; i++)
            {
                if (stains[i].Visual.enabled && RectTransformUtility.RectangleContainsScreenPoint(stains[i].Trigger, data.position, null))
                {
                    // Same throttle as the gamepad branch, using the mouse distance and delay.
                    float delay = stains[i].lastWipePosition != null && Vector2.Distance(data.position, (Vector2)stains[i].lastWipePosition) < distanceToWipeAgain ? delayToWipeAgain : 0f;

                    if (Time.time - stains[i].lastWipeTime >= delay)
                    {
                        Wipe(stains[i].Visual);
                        break;
                    }
                }
            }
        }
    }

    // Methods -----------------------------------------------------------------------------

    public void PickUpCloth()
    {
        // Starts a drag only when one is not already under way, so a second Drag call never
        // restarts it.
        if(clothItem && clothItem.IsBeingDragged == false)
        {  
            clothItem?.Drag();
        }
    }

    public void ReleaseCloth()
    {
        clothItem?.StopDragging();
    }

    public void Wipe(Image _visual)
    {
        // Returns null for an unknown image, or for a wipe near the last spot whose delay has not
        // yet passed.
        WipeableElement stain = GetWipeableElement(_visual);

        if (stain == null)
            return;

        PointerEventData data = new PointerEventData(EventSystem.current) { position = Input.mousePosition };

        // Rejects a wipe within distanceToWipeAgain of the last wipe position even when the delay
        // has passed, so the mouse must keep moving across the stain.
        if(stain.lastWipePosition != null && Vector2.Distance(data.position, (Vector2)stain.lastWipePosition) < distanceToWipeAgain)
            return;

        // Stops any fade bookkeeping once the ball is fully visible and clears the handle so a
        // later fade can start.
        if (BallFadeComplete)
        {
            StopBallFade();
            ballFadeCoroutine = null;
        }

        stain.lastWipePosition = data.position;

        // Decreases alpha value from current stain
        stain.Visual.color = !BallFadeComplete && stain.Visual.color.a - WIPE_REMOVAL_RATE <= 0.9f ? stain.Visual.color.Alpha(0.9f)
                                                                                        : stain.Visual.color.Alpha(stain.Visual.color.a - WIPE_REMOVAL_RATE);

        // Picks a random wipe clip; the array must not be empty.
        AudioManager.PlayOneShotSound(audoClipWipes[Random.Range(0, audoClipWipes.Length)]);

        CheckWinCondition();

        // Starts the ball fade for a disabled stain only when no fade is running or finished.
        if (stain.Visual.enabled == false && BallFadeComplete == false && ballFadeCoroutine == null)
        {
            ballFadeCoroutine = StartCoroutine(C_BallFade());
        }
    }

    private WipeableElement GetWipeableElement(Image _visual)
    {
        PointerEventData data = new PointerEventData(EventSystem.current) { position = Input.mousePosition };

        foreach (WipeableElement stain in stains)
        {
            if (stain.Visual == _visual)
            {
                // A wipe near the last position returns the stain only once delayToWipeAgain has
                // passed, and stamps the time; a wipe away from it returns at once without
                // updating lastWipeTime.
                if (stain.lastWipePosition != null && Vector2.Distance(data.position, (Vector2)stain.lastWipePosition) < distanceToWipeAgain)
                {
                    if (Time.time - stain.lastWipeTime >= delayToWipeAgain)
                    {
                        stain.lastWipeTime = Time.time;
                        return stain;
                    }
                }
                else
                    return stain;
            }
        }

        return null;
    }

    private void CheckWinCondition()
    {
        // Completion is checked only while the ball is still fully hidden.
        if (ball.alpha == 0f)
        {
            bool clothComplete = true;

            foreach(WipeableElement stain in stains)
            {
                // Any enabled stain with alpha above zero keeps the cloth incomplete.
                if (stain.Visual.enabled && stain.Visual.color.a > 0f)
                {
                    clothComplete = false;
                    break;
                }
            }
                
            if (clothComplete)
            {
                // Raising the local count also meets the condition registered in OnEnable, which
                // then destroys the panel.
                GameManager.GetMyParticipantInfo().TasksCompleted++;
                GameManager.RaiseEventForAll(GameManager.ENDLESS_TASK_COMPLETE);

                cloth.enabled = false;
                cloth.color = cloth.color.Alpha(1f);

                if (ballFadeCoroutine == null)
                {
                    ballFadeCoroutine = StartCoroutine(C_BallFade());
                }
            }
        }
    }

    /// <summary>
    /// True once the ball's alpha has reached 1.
    /// </summary>
    private bool BallFadeComplete => ball.alpha >= 1f;

    /// <summary>
    /// Shows the ball at once and fills the portrait with the local participant's mannequin sprites
    /// and nickname.
    /// </summary>
    private void BallFade()
    {
        ball.alpha = 1f;
        SetRevealedPlayer(GameManager.GetMyParticipantInfo());
    }

    private void StopBallFade()
    {
        StopCoroutine(C_BallFade());
    }

    private IEnumerator C_BallFade()
    {
        // Resumes from the current alpha, so a half-visible ball finishes sooner.
        float currentTime = ball.alpha;
        float speed = 1f / BALL_FADE_TIME ;

        while(currentTime < 1f)
        {
            currentTime += Time.deltaTime * speed;
            // Lerps toward 1 with a growing factor; at factor 1 alpha reaches 1, so a full fade
            // from 0 takes about BALL_FADE_TIME seconds.
            ball.alpha = Mathf.Lerp(ball.alpha, 1f, currentTime);
            yield return null;
        }

        ball.alpha = 1f;
    }

    private void ResetRevealedPlayer()
    {
        body.sprite = null;
        eyes.sprite = emptyEyes;
        hat.sprite = emptyHats;
        clothes.sprite = emptyClothes;
        playerName.text = "";
    }

    private void SetRevealedPlayer(PlayableEntityInfo _playerInfo)
    {
        // Looks up each portrait layer by its mannequin part type in the participant's list.
        body.sprite = _playerInfo.MannequinPartPerView.Find((mesh) => { return mesh.meshType == MannequinMesh.Body; }).meshSprite;
        eyes.sprite = _playerInfo.MannequinPartPerView.Find((mesh) => { return mesh.meshType == MannequinMesh.Eyes; }).meshSprite;
        hat.sprite = _playerInfo.MannequinPartPerView.Find((mesh) => { return mesh.meshType == MannequinMesh.Hat; }).meshSprite;
        clothes.sprite = _playerInfo.MannequinPartPerView.Find((mesh) => { return mesh.meshType == MannequinMesh.Top; }).meshSprite;
        playerName.text = _playerInfo.Nickname;
    }

    public void OnGamepadConnected()
    {
        // Activates the cursor only once per connection; gamepadCursorObj records that it has been
        // taken.
        if (gamepadCursorObj == null)
        {
            GamepadCursor.instance.ActivateCursor();

            gamepadCursorObj = GamepadCursor.instance.gameObject;

            gamepadConnected = true;

            Vector2 WindowCenter = new Vector2(Screen.width / (IsFullscreen() ? 1f : 2f), Screen.height / (IsFullscreen() ? 1f : 2f));

            GamepadCursor.instance.CursorPosition = WindowCenter;
        }
    }

    public void OnGamepadDisconnected(bool closingPanel)
    {
        // Releases the cursor only when the panel is closing, then recenters the shared cursor
        // instance.
        if (closingPanel && gamepadCursorObj != null)
        {
            if (gamepadCursorObj.TryGetComponent(out GamepadCursor cursorObj))
                cursorObj.RemoveCursor();

            gamepadCursorObj = null;

            GamepadCursor.instance.CenterCursor();
        }
    }

    [System.Serializable]
    public class WipeableElement
    {
        /// <summary>
        /// Area hit-tested against the cursor; visual is the image whose alpha is wiped.
        /// </summary>
        [SerializeField] private RectTransform trigger;
        [SerializeField] private Image visual;
        /// <summary>
        /// Runtime throttle state, not serialized, and reset in OnEnable.
        /// </summary>
        [System.NonSerialized] public float lastWipeTime;
        [System.NonSerialized] public Vector2? lastWipePosition;

        public RectTransform Trigger => trigger;
        public Image Visual => visual;
    }
}
