/*
 * Runs a fishing minigame driven by fields that Update, SinkBob, PullItemUp and ReelHook all read
 * and write. While nothing is being pulled up, Update rolls about every 2.5 s against the task's
 * success rate, and a hit raises either a fish or a goose fakeout through PullItemUp. A click,
 * touch or gamepad press goes to ReelHook, which sets a target depth; PullItemUp then lowers
 * hookPos and steers linePos until that depth is met, marks it with the -1000 sentinel, and on its
 * next call hides everything and switches to the sinking state SinkBob drives.
 */
using Managers.GameManagers;
using Objects;
using Prefabs.UI.Task_Panels.Common;
using Prefabs.UI.Task_Panels.Minigame_Parent.Prefabs;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;

public class FishingTask : TaskPanel {

    #region Objects

    [SerializeField] GameObject hook;
    [SerializeField] Image lineImage;
    [SerializeField] Image fishImage;
    [SerializeField] Image rodImage;
    [SerializeField] Image pulledRod;
    [SerializeField] Image secondaryRodLine;
    [SerializeField] Image goose;
    [SerializeField] Image gooseEyes;
    [SerializeField] Image gooseHat;

    [SerializeField] Sprite[] fishSprites;
    [SerializeField] SfxGroup sfx;
    [SerializeField] bool noMaterialOverride = false;
    [SerializeField] Vector2[] itemPivots;
    [SerializeField] bool useCustomPivots = false;

    #endregion

    bool _reeledInFish;
    bool _sank;
    bool _pullingItemUp;

    /// <summary>
    /// Counts up in seconds; rolls start once it passes 2.5, and each raised item lowers it by 4 or
    /// 5.
    /// </summary>
    float _fishHookDelay;
    float _targetX;
    float _xDist;
    float _timeSinceEnabled;
    float _closePanelDelay;
    /// <summary>
    /// Depth target for the hook; -1000 is a sentinel meaning the last target was reached and the
    /// next PullItemUp call should reset.
    /// </summary>
    float _lineTargetY;
    float _lastRealSink;
    /// <summary>
    /// Consecutive fakeouts rolled; a third in a row is turned into no fakeout.
    /// </summary>
    int _fakeoutCounter;

    Animator _animator;
    Vector2 hookPos;
    Vector2 linePos;

    GameTask gameTask;


    protected override void Awake() {
        var hasActivityManager = GetComponent<ActivityManager>() != null;

        Debug.Assert(hook != null, "Hook is not assigned in " + this.name + "!");
        Debug.Assert(lineImage != null, "Line is not assigned in " + this.name + "!");
        Debug.Assert(fishImage != null, "Fish is not assigned in " + this.name + "!");
        Debug.Assert(rodImage != null, "Rod is not assigned in " + this.name + "!");
        Debug.Assert(pulledRod != null, "Pulled Rod is not assigned in " + this.name + "!");
        Debug.Assert(!hasActivityManager || fishSprites != null, "FishSprites is not assigned in " + this.name + "!");
        Debug.Assert(!hasActivityManager || sfx != null, "Sfx is not assigned in " + this.name + "!");
        _animator = gameObject.GetComponentInChildren<Animator>();

        if (GameManager.local != null && GameManager.local.GetModifier<bool>("noLimit") && gameTask != null)
            gameTask.AvoidFreshAir = false;

    }

    protected override void OnEnable()
    {
        base.OnEnable();
        _timeSinceEnabled = 0f;
        _closePanelDelay = 0f;
        _fishHookDelay = 0f;
        lineImage.enabled = false;
        fishImage.enabled = false;
        hook.GetComponentInChildren<Image>().enabled = false;
        RectTransform pulledRodt = pulledRod.GetComponent<RectTransform>();
        pulledRodt.sizeDelta = new Vector2(120, 0);
        // 39 is also the x that PullItemUp steers the line back toward.
        hook.transform.localPosition = new Vector2(39f, -70f);
        _sank = false;
        _pullingItemUp = false;
        _lastRealSink = 0;
        _lineTargetY = 0;
        gameTask = teacher.Settings.CurrentGameTask(IsFishingTask);
    }

    void Update()
    {
        if (_reeledInFish)
        {
            // Before a second of frame time passes Update returns here; after it the task is
            // progressed and the rest of Update still runs.
            _closePanelDelay += Time.deltaTime;
            if (_closePanelDelay >= 1)
            {
                gameTask.CompleteOrProgressTask(1);
            }
            else return;
        }
        else
        {
            hookPos = hook.transform.position;
            linePos = lineImage.transform.position;
        }

        if (GameManager.local != null && GameManager.local.GetModifier<bool>("noLimit"))
            gameTask.AvoidFreshAir = false;

        _timeSinceEnabled += Time.deltaTime;
        _fishHookDelay += Time.deltaTime;

        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Began)
            {
                ReelHook();
            }
        }

        if (!_reeledInFish)
        {
            if (Input.GetKeyDown(KeyCode.Mouse0) || Input.GetKeyDown(KeyCode.JoystickButton2))
            {
                ReelHook();
            }

            if (_sank)
            {
                SinkBob();
            }
            else
            {
                // When the line sits below the hook, the hook is moved down to the line's height;
                // otherwise hookPos is taken from the hook.
                if (lineImage.gameObject.transform.position.y < hook.transform.position.y)
                {
                    hook.transform.position = new Vector2(hook.transform.position.x, lineImage.gameObject.transform.position.y);
                }
                else hookPos = hook.transform.position;
            }

            if (!_pullingItemUp)
            {
                if (_fishHookDelay > 2.5f)
                {
                    // Random.Range on integers yields 0 to 9. Example: SuccessRate 0.7 and an
                    // offset of 0 give a threshold of 7, so only 8 or 9 spawn an item, a 20%
                    // chance; the fakeout roll uses the same threshold without the offset.
                    bool spawnItemRaw = Random.Range(0, 10) > gameTask.SuccessRate * 10 + GameManager.instance.taskSuccessOffset;

                    int randomFishSprite = UnityEngine.Random.Range(0, fishSprites.Length);
                    bool fakeout = Random.Range(0, 10) > gameTask.SuccessRate * 10;

                    //Track if we've fake out too many times
                    if (fakeout)
                    {
                        if (_fakeoutCounter < 2)
                        {
                            _fakeoutCounter++;
                        }
                        else
                        {
                            fakeout = false;
                            _fakeoutCounter = 0;
                        }
                    }
                    else
                    {
                        _fakeoutCounter = 0;
                    }

                    //Allow the task to be completed by force first time the goose is showing, regardless of the hook's position
                    bool isFirstTime = PlayerPrefs.GetString(GameManager.local.myCosmetics.gamertag + "_gooseTime", "").Equals("");
                    if (fakeout && goose.gameObject.activeSelf && isFirstTime)
                    {
                        fakeout = false;
                        PlayerPrefs.SetString(GameManager.local.myCosmetics.gamertag + "_gooseTime", "elephant");
                        PlayerPrefs.Save();
                    }

                    if (spawnItemRaw || fakeout)
                    {
                        // Adding -5..-4 lowers the delay by 4 to 5 seconds, so the next roll
                        // waits again.
                        _fishHookDelay += UnityEngine.Random.Range(-5, -3);
                        // Goose, eyes and hat show only for a fakeout, so a real catch hides any
                        // left over.
                        goose.gameObject.SetActive(fakeout); 
                        gooseEyes.gameObject.SetActive(fakeout);
                        gooseHat.gameObject.SetActive(fakeout);  
                        PullItemUp();
                        // Play a hook sfx to indicate time to pull fish up now
                        sfx.PlaySfx("fish_hook_reel");
                    }
                }
            }
            else
            {
                PullItemUp();
            }
        }
    }

    /// <summary>
    /// Keeps the hook's position in step with the line (float of depth) whenever it differs from the current depth of the hook.
    /// </summary>
    private void SinkBob()
    {
        // A real sink happens on a 1 in 15 roll, after 15.1 s of unscaled time without one, or
        // whenever _lineTargetY is not the sentinel; otherwise hookPos.y becomes six below the
        // hook's local height, but only while that stays above _lineTargetY.
        if (Random.Range(0f, 15f) < 1f || UnscaledTime.time > _lastRealSink + 15.1f || _lineTargetY != -1000)
        {
            float ht = lineImage.gameObject.transform.GetChild(0).localPosition.y; // Move to the bottom of the screen
            hookPos.y = ht + 572f;
            _lineTargetY = ht;
            _lastRealSink = UnscaledTime.time;
        } else
        {
            float ht = hook.transform.localPosition.y - 6f;
            if (ht > _lineTargetY)
                hookPos.y = ht;
        }
    }

    private const float Speed = 1.4f;
    private void PullItemUp()
    {
        float dt = Speed * Time.deltaTime;

        if (_lineTargetY == -1000)
        {
            // Sentinel branch: hookPos rises by 50, a new target x is drawn between 57 and 573,
            // and the panel goes back to the sinking state with line, fish, hook and goose hidden.
            hookPos = new Vector2(hookPos.x, hookPos.y + 50);
            _lineTargetY = 0;
            _sank = true;
            _pullingItemUp = false;
            _targetX = Random.Range(57f, 573f);
            // Because _targetX is at least 57, _xDist is at least 18 and never zero, which the
            // division below needs.
            _xDist = Mathf.Abs(_targetX - 39);
            linePos = new Vector2(_targetX, 0);

            lineImage.enabled = false;
            fishImage.enabled = false;
            hook.GetComponentInChildren<Image>().enabled = false;
            goose.gameObject.SetActive(false);
            gooseEyes.gameObject.SetActive(false);
            gooseHat.gameObject.SetActive(false);
            if (!noMaterialOverride)
                fishImage.material = null;

            return;
        }

        // The first call of a pull shows the line, hook and a random fish at native size, with the
        // outline material unless noMaterialOverride is set.
        if (fishImage.enabled == false)
        {
            lineImage.enabled = true;
            fishImage.enabled = true;
            fishImage.sprite = fishSprites[Random.Range(0, fishSprites.Length)];
            fishImage.SetNativeSize();

            if (useCustomPivots)
            {
                var fishRect = fishImage.GetComponent<RectTransform>();
                fishRect.pivot = itemPivots[Random.Range(0, itemPivots.Length)];
            }

            hook.GetComponentInChildren<Image>().enabled = true;
            if (!noMaterialOverride)
                fishImage.material = (Material)Resources.Load("Shaders/SpriteOutline");
            _sank = false;
        }

        hookPos = new Vector2(hookPos.x, hookPos.y - dt);
        // Since the distance from _targetX to 39 equals _xDist, x moves exactly dt toward 39 each
        // frame; for example, with _targetX 300 and _xDist 261 the step is -dt.
        linePos.x = linePos.x + (39 - _targetX) * (dt / _xDist);

        if (hookPos.y <= _lineTargetY)
        {
            // The hook is parked 6 above the target, pulling stops and the sentinel is set for the
            // next PullItemUp call.
            hookPos = new Vector2(hookPos.x, _lineTargetY + 6);
            _pullingItemUp = false;

            _lineTargetY = -1000;
        }
    }

    /// <summary>
    /// Guards against glitches where hitting F too quickly can result in the hook appearing to jump around and go to places it shouldn't.
    /// </summary>
    public void ReelHook()
    {
        // Acts only with an ActivityManager on this object or a multi-minigame running, and only
        // after more than a second since enable.
        if ((gameObject.GetComponent<ActivityManager>() != null || MultiMinigameController.onMinigame) && _timeSinceEnabled > 1.0f) {
            _pullingItemUp = true;
            // The target depth is the line's first child height plus the same 572 offset SinkBob
            // uses.
            _lineTargetY = lineImage.gameObject.transform.GetChild(0).localPosition.y + 572f;

            // Restore rod sprite in case shocked
            rodImage.enabled = true;
            pulledRod.enabled = true;
        }
    }

    bool IsFishingTask(GameTask x) {
		
		return x.GameTaskType == GameTask.TaskTypes.PickUpFish;
	}
}
