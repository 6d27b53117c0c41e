/*
 * Runs a stacking session. BeginCheckSession starts a coroutine that checks every frame whether
 * the stackable pieces resting on the entry edge reach the end line. Once durationForAValidStack
 * seconds have passed, it invokes the caller's callback on each frame the condition holds. Update
 * also pulls each stackable back inside the visible frame, at most every half second. The starting
 * pieces are found by box casts along the entry edge, and IsHeader with GetEndStackColliders walk
 * physics contacts to split pieces with something covering their top from the rest.
 * EndCheckSession records the clear and, on success, shows a percentage counter with a fade-out
 * and a pitched sound; the sessionIsFinished flag gates the coroutine, the frame clamp and the
 * live countdown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using GameAnalyticsSDK;
using Random = UnityEngine.Random;


public partial class StackUpObjects_Checker : MonoBehaviour
{
    /// <summary>
    /// Minimum gap in seconds between two passes of SecureObjectsInTheFrame, so the clamp runs at
    /// most twice a second however often Update is called.
    /// </summary>
    private const float CST_delayToSecurePositions = 0.5f;

    [Separator("Refs")]
    [SerializeField] private EdgeCollider2D entryLine;
    /// <summary>
    /// Only its second point, taken in world space, is used as the target that a header must come
    /// near.
    /// </summary>
    [SerializeField] private EdgeCollider2D endLine;
    [SerializeField] private TextMeshProUGUI counterText;
    [SerializeField] private CanvasGroup counterCanvas;

    [Separator("Settings")] 
    [SerializeField] private float durationForAValidStack;
    /// <summary>
    /// Layer filter for the box casts in HaveCollidersOnEdge; pieces on other layers are never
    /// found as headers.
    /// </summary>
    [SerializeField] private LayerMask mask;
    /// <summary>
    /// Allowed world-space gap between a header and the end line's second point; this value applies
    /// when the global setting reports a mobile display, the next one otherwise.
    /// </summary>
    [SerializeField] private float minDistanceBetweenObjectsOnMobile = 95f;
    [SerializeField] private float minDistanceBetweenObjects = 75f;
    [SerializeField] private Vector2 clampObjectsPositionOffset = Vector2.zero;
    /// <summary>
    /// Tinted with colorOnValidLine while a connection is detected and with colorOnNonValidLine
    /// otherwise.
    /// </summary>
    [SerializeField] private Image[] feedbackOnValidLine;
    [SerializeField] private Color colorOnNonValidLine;
    [SerializeField] private Color colorOnValidLine;

    [Separator("Effects")] 
    [Header("Counter")]
    [SerializeField] private float counterEffect_bounceDuration = 0.55f;
    /// <summary>
    /// Extra scale added on top of 1 at the bounce curve's peak; 0.1 with a curve value of 1 gives
    /// a scale of 1.1.
    /// </summary>
    [SerializeField] private float counterEffect_bounceScale = 0.1f;
    [SerializeField] private AnimationCurve counterEffect_bounceCurve;
    
    [SerializeField] private float counterEffect_fadeOutDuration = 1.25f;
    /// <summary>
    /// Multiplier on the fade-out curve before it is subtracted from full alpha; with 3, a curve
    /// value of 0.2 already drops alpha to 0.4.
    /// </summary>
    [SerializeField] private float counterEffect_fadeOutValue = 3;
    [SerializeField] private AnimationCurve counterEffect_fadeOutCurve;
    
    [Header("Sound")]
    [SerializeField] private AudioSource counterSoundSource;
    [SerializeField] private AudioClip[] counterSfxList;
    /// <summary>
    /// Maps the completion ratio passed to PlayCounterSound to the audio pitch.
    /// </summary>
    [SerializeField] private AnimationCurve counterSfxPitchCurve;
    
    // data
    private Canvas mainCanvas;
    private RectTransform mainFrame;
    /// <summary>
    /// The caller's list, held by reference and read every frame by the clamp and the checks, so
    /// the caller's later changes to it show up here.
    /// </summary>
    private List<Collider2D> allStackableColliders;
    /// <summary>
    /// Set in BeginCheckSession with a logging handler appended; invoked on every qualifying frame,
    /// not once per session.
    /// </summary>
    private Action OnValidCheck;

    /// <summary>
    /// Starts true so Update does nothing before the first BeginCheckSession; EndCheckSession and
    /// StopSession set it back, which ends C_CheckSession's loop on its next iteration.
    /// </summary>
    private bool sessionIsFinished = true;
    private Coroutine checkCoroutine;
    private Coroutine counterEffectCoroutine;

    private enum CounterEffectType
    {
        Bounce,
        FadeOut,
    }

    private float lastSecurePositionsTime;



        /// <summary>
        ///     サポート系
        /// </summary>
        #region Support

        private void OnDisable()        { StopSession(); }
        /// <summary>
        /// Runs every frame; SecureObjectsInTheFrame throttles itself and also returns while no
        /// session is running.
        /// </summary>
        private void Update()           { SecureObjectsInTheFrame(); }
        
        
        // The method that ensure that stackObjects will not be outside of the camera
        public void SecureObjectsInTheFrame()
        {
            // Skips until 0.5 s have passed since the last full pass.
            if(lastSecurePositionsTime + CST_delayToSecurePositions > Time.time)
                return;
            if(sessionIsFinished)
                return;
        
        
            var stackables = allStackableColliders;
            var isMobile   = DataSystemMain.I.GlobalSetting.IsMobileDisplay;
            foreach (var stackable in stackables)
            {
                var position = stackable.transform.position;
                // Half the collider offset, scaled by the object's local scale, shifts the tested
                // point away from the pivot; the same offset is subtracted again when the position
                // is written back.
                var offset = stackable.offset * stackable.transform.localScale/2;
                var initPos = new Vector3(position.x + offset.x,
                                          position.y + offset.y);
            
                // Converted to screen space through the canvas camera so it can be compared with
                // the frame rect's width and height.
                var camPos = RectTransformUtility.WorldToScreenPoint(
                                                        mainCanvas.worldCamera, initPos);
            
            
            
                var offSetLimit = Vector3.zero; 
                // Mobile margins are 95 at the left and right, 50 at the bottom and 250 from the
                // top (200 reserved plus 50). In a frame 1080 wide, x is kept within 95..985, so a
                // point at x = 1020 moves to 985.
                if(isMobile)
                {
                    offSetLimit = new Vector3(-95, 50, 0);
                    if(camPos.x + offSetLimit.x < 0)
                        camPos.x = -offSetLimit.x;
                    else if(camPos.x - offSetLimit.x > mainFrame.rect.width)
                        camPos.x = mainFrame.rect.width + offSetLimit.x;

                    if(camPos.y - offSetLimit.y < 0)
                        camPos.y = offSetLimit.y;
                    else if(camPos.y + offSetLimit.y > mainFrame.rect.height - 200)
                        camPos.y = mainFrame.rect.height - 200 - offSetLimit.y;
                }
                else
                {
                    // Same clamp with a 75 margin at the sides and 150 from the top (100 reserved
                    // plus 50).
                    offSetLimit = new Vector3(-75, 50, 0);
                    if(camPos.x + offSetLimit.x < 0)
                        camPos.x = -offSetLimit.x;
                    else if(camPos.x - offSetLimit.x > mainFrame.rect.width)
                        camPos.x = mainFrame.rect.width + offSetLimit.x;

                    if(camPos.y - offSetLimit.y < 0)
                        camPos.y = offSetLimit.y;
                    else if(camPos.y + offSetLimit.y > mainFrame.rect.height - 100)
                        camPos.y = mainFrame.rect.height - 100 - offSetLimit.y;
                }
            
            
            
            
                // The clamped screen point is projected back onto the frame's plane and the offset
                // removed, so the pivot is placed; a piece already inside the margins is rewritten
                // to its own position.
                RectTransformUtility.ScreenPointToWorldPointInRectangle(mainFrame, camPos, 
                                                                        mainCanvas.worldCamera, out var worldPos);
                var newPosition = new Vector2(worldPos.x, worldPos.y) + -offset;
                stackable.transform.position = newPosition;
            }
        
            // Stamped only after a full pass, so the next pass waits another 0.5 s.
            lastSecurePositionsTime = Time.time;
        }

        
        
        /// <summary>
        /// Returns a clamped position for a piece, by default its local position plus _offset. If
        /// its world x lies past the frame's left or right edge (half width minus 10) by more than
        /// 10 beyond the offset, x is pinned there. y is pinned likewise against the bottom (half
        /// height minus 50, with 10 tolerance) and the top, whose margin is 50 on mobile and 20
        /// otherwise. All edges are measured around mainFrame.localPosition.
        /// </summary>
        private Vector2 ClampGrabPosition(Collider2D _collider, in Vector2 _offset)
        {
            var isMobile = DataSystemMain.I.GlobalSetting.IsMobileDisplay;
            
            var pos = _collider.transform.localPosition;
            var initPos = new Vector3(pos.x + _offset.x,
                                    pos.y + _offset.y);


            var height = mainFrame.rect.height/2 - 50;
            var width = mainFrame.rect.width/2 - 10;

            var top = mainFrame.localPosition + new Vector3(0, height, 0);
            var bottom = mainFrame.localPosition - new Vector3(0, height, 0);
            var right = mainFrame.localPosition + new Vector3(width, 0, 0);
            var left = mainFrame.localPosition - new Vector3(width, 0, 0);

            return new Vector2
            {
                x = _collider.transform.position.x < left.x  + _offset.x - 10 ? left.x  + _offset.x - 10:
                    _collider.transform.position.x > right.x + _offset.x + 10 ? right.x + _offset.x + 10: 
                        initPos.x,
                y = _collider.transform.position.y < bottom.y + _offset.y - 10 ? bottom.y + _offset.y - 10: 
                    (_collider.transform.position.y > top.y    + _offset.y - (isMobile? 50f: 20f) ? 
                        top.y    + _offset.y - (isMobile? 50f: 20f): initPos.y),
            };
        }
        
        #endregion
        



        
        
        
        /// <summary>
        ///     集計系
        /// </summary>
        #region Check

        public void BeginCheckSession(Canvas _mainCanvas,  RectTransform _mainFrame, 
                                            List<Collider2D> _allStackableColliders, Action _OnValidCheck)
        {
            mainCanvas = _mainCanvas;
            mainFrame = _mainFrame;
            allStackableColliders = _allStackableColliders;
            OnValidCheck = _OnValidCheck;
            // The logging handler is appended after the caller's, so each invocation logs the
            // current stackable count after the caller's handler has run.
            OnValidCheck += () => DebugX.Log("StackUp_Checker.OnValidCheck - count="+allStackableColliders.Count);
            
            sessionIsFinished = false;
            // Backdating the stamp by the throttle delay lets the first Update after this call
            // clamp at once: last plus 0.5 equals Time.time, so the throttle test fails.
            lastSecurePositionsTime = Time.time - CST_delayToSecurePositions;
            
            // Feedback starts each session in the non-connected color.
            foreach (var feedbackImages in feedbackOnValidLine)
                feedbackImages.color = colorOnNonValidLine;
            
            // Session coroutine
            if(checkCoroutine != null)
                StopCoroutine(checkCoroutine);
            // A check left running from an earlier session is stopped first, so only one coroutine
            // calls OnValidCheck.
            checkCoroutine = StartCoroutine(C_CheckSession());
            
            
            // Text String
            counterText.SetText("");
            // The counter stays hidden until an effect makes it visible.
            counterCanvas.alpha = 0;
        }
        
        /// <summary>
        /// Ends the session and records a clear. The clear counter, achievement and mission checks
        /// run whether or not _isSuccess is set; only the counter effect and sound depend on it.
        /// </summary>
        public void EndCheckSession(bool _isSuccess = false)
        {
            // Stops the coroutine loop at its next iteration and halts the frame clamp; also makes
            // C_TextEffect_FadeOut skip its live countdown.
            sessionIsFinished = true;

            // increase counter
            DataSystemMain.I.PlayerSaveDataHolder.PlayingStageDataHolder.NowDifficultyClearCount++;
            
            // check challenges
            var stage = DataSystemMain.I.PlayerSaveDataHolder.PlayingStageDataHolder.GetPlayingStage();
            Session.CurrentSession.CheckClearAchievement(stage.StageId, stage.DifficultyType);
            Session.CurrentSession.CheckClearMission(GameConverter.ConvertStackCoinRushDifficultyTypeToSpecialMissionType(DataSystemMain.I.PlayerSaveDataHolder.PlayingStageDataHolder.StackDifficultyType), SpecialClearCountMissionData.ClearType.StackCoinRush);
            
            // play last effect
            if(_isSuccess == false)
                return;
            
            // Uses Time.time, the time since the game started, not the session's elapsed time.
            // Time.time 5 with a duration of 2 gives (5 − 2) / 2 = 1.5, rounded to two decimals.
            // This value is not clamped, so the pitch curve can be sampled past 1.
            var percentage = (Time.time - durationForAValidStack)/durationForAValidStack;
            percentage = (float)Math.Round(percentage, 2);
            // Called with sessionIsFinished already true, so the fade-out goes straight to the
            // percentage text and the fade.
            PlayCountEffect(CounterEffectType.FadeOut);
            PlayCounterSound(percentage);
        }
        
        /// <summary>
        /// Called from OnDisable. It stops both coroutines through EngineUtility, marks the session
        /// finished and hides the counter; unlike EndCheckSession it records no clear.
        /// </summary>
        private void StopSession()
        {
            EngineUtility.StopCoroutine(checkCoroutine);
            EngineUtility.StopCoroutine(counterEffectCoroutine);
            
            sessionIsFinished = true;
            
            StopTextEffect();
        }
        
        private IEnumerator C_CheckSession()
        {
            var sessionStartTime = Time.time;
            // CheckPointsConnection runs first each frame, so its feedback colors and OK sound
            // react from the start while the time test only holds back OnValidCheck. The delay
            // counts from session start, not from when the pieces first connected, so once it has
            // passed the callback fires on the first connected frame.
            while(sessionIsFinished == false)
            {
                // The elapsed time is measured from the start of this session.
                if(CheckPointsConnection()
                   && Time.time - sessionStartTime >= durationForAValidStack)
                    OnValidCheck?.Invoke();
            
                // Waits until the frame has rendered before checking again.
                yield return new WaitForEndOfFrame();
            }
        }

        
        /// <summary>
        /// Starts one counter effect and stops any effect still running, so two coroutines never
        /// drive the counter's scale or alpha at once.
        /// </summary>
        private void PlayCountEffect(CounterEffectType _effect)
        {
            // The scale is reset to zero before either effect starts. The fade-out effect
            // restores it to 1 as it starts.
            counterCanvas.transform.localScale = new Vector3(0f, 0f, 0f);
            
            if(counterEffectCoroutine != null)
                StopCoroutine(counterEffectCoroutine);
            
            switch(_effect)
            {
                case CounterEffectType.Bounce:
                    counterEffectCoroutine = StartCoroutine(C_TextEffect_Bounce());
                    break;
                case CounterEffectType.FadeOut:
                    counterEffectCoroutine = StartCoroutine(C_TextEffect_FadeOut());
                    break;
            }
        }
        
        /// <summary>
        /// Stops the effect and hides the counter; the scale stays as the effect last set it.
        /// </summary>
        private void StopTextEffect()
        {
            if(counterEffectCoroutine != null)
                StopCoroutine(counterEffectCoroutine);
            
            counterCanvas.alpha = 0;
        }
        
        private IEnumerator C_TextEffect_Bounce()
        {
            var startTime = Time.time;
            var duration = counterEffect_bounceDuration;
            var scale = counterEffect_bounceScale;
            
            
            // Grows the scale by 0.01 per frame for durationForAValidStack seconds, so the growth
            // depends on frame rate: 2 s at 60 fps adds about 1.2.
            while(startTime + durationForAValidStack > Time.time)
            {
                counterCanvas.transform.localScale = counterCanvas.transform.localScale + 
                                                     new Vector3(0.01f, 0.01f, 0.01f);
                yield return new WaitForEndOfFrame();
            }

            // Shows the duration setting itself as the counter text.
            counterText.SetText($"{durationForAValidStack}");
            counterCanvas.alpha = 1;
            
            // The two key-count tests together require at least two keys. Both loops measure from
            // the same startTime, so this one only fills what is left of
            // counterEffect_bounceDuration after the first loop; if durationForAValidStack is as
            // long or longer, it never runs.
            while(counterEffect_bounceCurve != null
                  && counterEffect_bounceCurve.keys.Length > 0
                  && counterEffect_bounceCurve.keys.Length > 1
                  && startTime + duration > Time.time)
            {
                // The curve value is scaled by 1 + bounceScale; with 0.1, a curve value of 0.5
                // gives a scale of 0.55.
                var endValue = 1 + scale;
                var value = counterEffect_bounceCurve.Evaluate((Time.time - startTime)/duration);
                value *= endValue;
                
                counterCanvas.transform.localScale = new Vector3(value, value, value);
                yield return new WaitForEndOfFrame();
            }
            
            // Always ends at scale 1, whether or not the curve loop ran.
            counterCanvas.transform.localScale = new Vector3(1, 1, 1);
        }
        
        private IEnumerator C_TextEffect_FadeOut()
        {
            var startTime = Time.time;
            var duration = counterEffect_fadeOutDuration;
            var alpha = counterEffect_fadeOutValue;
            counterCanvas.transform.localScale = new Vector3(1, 1, 1);
            
            // While the session runs, this loop lasts durationForAValidStack seconds and shows
            // Time.time minus the duration, floored, as a live number. Once the session is
            // finished the bound is startTime itself, which equals Time.time in the starting
            // frame, so the body never runs.
            while(startTime + (sessionIsFinished ? 0f : durationForAValidStack) > Time.time)
            {
                if(sessionIsFinished == false)
                    counterText.SetText($"{Math.Floor(Time.time - durationForAValidStack)}");
                
                counterCanvas.alpha = 1;
                yield return new WaitForEndOfFrame();
            }

            // Same formula as EndCheckSession, here clamped to 0..1 and shown as a percentage:
            // Time.time 3 with duration 2 gives 0.5, shown as "50%", and Time.time 10 gives 4,
            // clamped to 1, shown as "100%".
            var percentage = (Time.time - durationForAValidStack)/durationForAValidStack;
            percentage = Mathf.Clamp01((float)Math.Round(percentage, 2));
            counterText.SetText($"{percentage * 100}%");
            counterCanvas.alpha = 1;
            
            // Needs at least two keys; timing counts from startTime, so any time spent in the
            // countdown loop shortens the fade.
            while(counterEffect_fadeOutCurve != null
                  && counterEffect_fadeOutCurve.keys.Length > 0
                  && counterEffect_fadeOutCurve.keys.Length > 1
                  && startTime + duration > Time.time)
            {
                // Alpha is 1 minus the curve value times counterEffect_fadeOutValue; with the
                // default of 3, alpha reaches 0 when the curve reaches about 0.33.
                var value = counterEffect_fadeOutCurve.Evaluate((Time.time - startTime)/duration);
                value *= alpha;
                
                counterCanvas.alpha = 1 - value;
                yield return new WaitForEndOfFrame();
            }
            
            // Scale ends at 1, while alpha keeps the last value the loop set.
            counterCanvas.transform.localScale = new Vector3(1, 1, 1);
        }
        
        
        
        /// <summary>
        ///     Sounds
        /// </summary>
        private void PlayCounterSound(float pitch)
        {
            // Nothing plays with an empty clip list or no source.
            if(counterSfxList.Length == 0
               || counterSoundSource == null)
                return;

            
            // The integer Random.Range excludes its upper bound, so any index from 0 to Length − 1
            // can come out.
            var index = Random.Range(0, counterSfxList.Length);
            var clip = counterSfxList[index];
                
            // The argument is the completion ratio from EndCheckSession mapped through the curve,
            // so a ratio of 1.5 samples the curve at 1.5.
            counterSoundSource.pitch = counterSfxPitchCurve.Evaluate(pitch);
            counterSoundSource.PlayOneShot(clip);
        }
        #endregion



    /// <summary>
    /// The stack counts as connected when a piece touching the entry line lies near the end line
    /// along the frame's long axis. Each header is compared in turn until one gives a result.
    /// </summary>
    private bool CheckPointsConnection()
    {
        // Preload
        var entryLinePoints = entryLine.points;
        // Only point [1] of the end line is used; the points are converted to world space to
        // match the piece positions.
        var endLinePoints = Array.ConvertAll(endLine.points, p => (Vector2)endLine.transform.TransformPoint(p));
        
        
        // get colliders will be used as a checker
        if(HaveCollidersOnEdge(entryLine, allStackableColliders, out var headers) == false)
            return false;
        var lastStackObject = GetEndStackColliders(headers[0], allStackableColliders, out var nonHeaders);
        
        
        // reset data
        foreach (var image in feedbackOnValidLine)
            image.color = colorOnNonValidLine;
            
        
        // checking stack objects direction
        foreach (var headerCollider in headers)
        {
            // Header pivot in world space, compared with the end line's second point.
            var v2ColliderPos = (Vector2)headerCollider.transform.position;
            
            // In a frame wider than tall the stack is measured along x, otherwise along y.
            if(mainFrame.rect.height < mainFrame.rect.width)
            {
                var checkMinDistance = DataSystemMain.I.GlobalSetting.IsMobileDisplay == false
                                           ? minDistanceBetweenObjects : minDistanceBetweenObjectsOnMobile;
                const float CST_minDistance = 5f;
                
                // With desktop settings and the end point at x = 400, a header at x = 340 is 60
                // away, within 75, so the feedback lights and true is returned. A header at x =
                // 300 is 100 away, and the loop moves on to the next header.
                if(Mathf.Abs(v2ColliderPos.x - endLinePoints[1].x) <= checkMinDistance)
                {
                    foreach (var feedbackImages in feedbackOnValidLine)
                        feedbackImages.color = colorOnValidLine;

                    // The OK sound plays on every frame this branch is reached, since
                    // C_CheckSession calls this method each frame.
                    CoreCanvasGroupController.Instance.PlaySE(DataSaveSystem.SEType.OK_1);
                    return true; 
                }
                
                if(Mathf.Abs(v2ColliderPos.x - endLinePoints[1].x) <= CST_minDistance)
                {
                    foreach (var feedbackImages in feedbackOnValidLine)
                        feedbackImages.color = colorOnValidLine;

                    return false; 
                }
            }
            else
            {
                var checkMinDistance = DataSystemMain.I.GlobalSetting.IsMobileDisplay == false
                                           ? minDistanceBetweenObjects : minDistanceBetweenObjectsOnMobile;
                const float CST_minDistance = 5f;
                
                if(Mathf.Abs(v2ColliderPos.y - endLinePoints[1].y) <= checkMinDistance)
                {
                    foreach (var feedbackImages in feedbackOnValidLine)
                        feedbackImages.color = colorOnValidLine;

                    CoreCanvasGroupController.Instance.PlaySE(DataSaveSystem.SEType.OK_1);
                    return true; 
                }
                
                if(Mathf.Abs(v2ColliderPos.y - endLinePoints[1].y) <= CST_minDistance)
                {
                    foreach (var feedbackImages in feedbackOnValidLine)
                        feedbackImages.color = colorOnValidLine;

                    return false; 
                }
            }
        }
        
        // With no header close enough, the feedback keeps the non-connected color set above.
        return false;
    }
    
    /// <summary>
    /// Box-casts along each segment of _edge in world space and collects every hit that belongs to
    /// _allColliders, returning true when at least one was found. An edge with fewer than two
    /// points casts nothing and returns false. A collider hit by several segments is added once per
    /// segment.
    /// </summary>
    private bool HaveCollidersOnEdge(EdgeCollider2D _edge, in List<Collider2D> _allColliders, out List<Collider2D> _colliders)
    {
        _colliders = new List<Collider2D>();
        
        var len = _edge.points.Length;
        // The angle comes from the first segment only. After the +90 shift it can't be 0, since
        // the arctangent lies strictly between −90 and 90, so later segments reuse it.
        var normal =  0f;
        for (var point = 1; point < len; ++point)
        {
            var p0 = (Vector2)_edge.transform.TransformPoint(_edge.points[point - 1]);
            var p1 = (Vector2)_edge.transform.TransformPoint(_edge.points[point]);
            
            //Calcul the center
            var center = new Vector3((p1.x - p0.x) / 2, (p1.y - p0.y) / 2, 0) + 
                         (Vector3)p0;
            var dest = p1 - p0;
                
                
            if (normal == 0)
            {
                // A vertical segment gets 90 or 270 directly, avoiding a division by zero; others
                // use the arctangent converted from radians to degrees. A segment from (−2, 0) to
                // (2, 0) gives dest (4, 0), angle 0, normal 90, zAngle 270, center (0, 0) and
                // extents (2, 0).
                if (dest.x == 0)
                    normal = dest.y < 0 ? 90 : 270;
                else
                    normal = Mathf.Atan(dest.y / dest.x) * 57.29578f;
                normal += 90;
            }
                
            // These half-deltas are passed as BoxCastAll's size argument, so the box spans half
            // the segment's extent on each axis before rotation.
            var extents = new Vector2(Mathf.Abs(p1.x - p0.x) / 2, Mathf.Abs(p1.y - p0.y) / 2);
            var zAngle = 360 - normal;

                
                
            // Casts from the segment's midpoint along the segment, for its full length, and only
            // against layers in mask.
            var contacts = Physics2D.BoxCastAll(center, extents, zAngle, dest,
                                                dest.magnitude, mask);
                
            // Hits are visited last to first, and the result list keeps that order;
            // CheckPointsConnection tries headers in list order, and GetEndStackColliders starts
            // from the first one.
            for (var index = contacts.Length - 1; index >= 0; index--)
            {
                var contact = contacts[index];
                
                // Hits on colliders outside the stackable list are ignored.
                if(_allColliders.Contains(contact.collider) == false)
                    continue;
                
                _colliders.Add(contact.collider);
            }
        }

        return _colliders.Count > 0;
    }


    
    
    /// <summary>
    /// Walks the contact graph from _startCollider. Each collider in the end list is handed once to
    /// IsHeader, which either moves it to the non-header lists or adds the unprocessed stackable
    /// colliders touching it to the end list. Returns the end list left once nothing new remains,
    /// and _nonHeaders receives every collider IsHeader rejected.
    /// </summary>
    private List<Collider2D> GetEndStackColliders(Collider2D _startCollider, in List<Collider2D> _allColliders, out List<Collider2D> _nonHeaders)
    {
        var endColliders = new List<Collider2D> { _startCollider };
        var stackedColliders = _allColliders;
        
        _nonHeaders = new List<Collider2D>();
        var nonHeadersTemp = new List<Collider2D>();
        
        var alreadyDone = new List<Collider2D>();
        // Continues while rejected colliders wait to be committed or some end collider has not yet
        // been passed to IsHeader. Each collider is processed at most once and IsHeader never
        // re-adds a processed one, so the loop ends.
        while (nonHeadersTemp.Count > 0 
               || endColliders.Exists(c => alreadyDone.Contains(c) == false))
        {
            // Colliders rejected in the previous pass are committed at the start of the next one;
            // within a pass IsHeader sees them only through _nonHeadersTemp.
            if (nonHeadersTemp.Count > 0)
            {
                foreach (var nonHeaderCollider in nonHeadersTemp)
                    _nonHeaders.Add(nonHeaderCollider);
                nonHeadersTemp.Clear();
            }
            
            
            // A copy is iterated because IsHeader adds to and removes from endColliders through
            // ref, which would break enumeration of the live list.
            foreach (var toCheck in new List<Collider2D>(endColliders))
            {
                // already checked
                if(alreadyDone.Contains(toCheck))
                    continue;
                
                IsHeader(toCheck, stackedColliders, ref nonHeadersTemp, 
                         ref _nonHeaders, ref endColliders, ref alreadyDone);
                
                // Marked done whatever IsHeader decided, so later contacts can't add it back.
                if(alreadyDone.Contains(toCheck) == false)
                    alreadyDone.Add(toCheck);
            }
        }
        
        return endColliders;
    }
    
    /// <summary>
    /// Decides from _toCheck's contacts whether something covers its top. Four points, one world
    /// unit from its pivot along its own up and right axes, are tested against each contacting
    /// piece's bounds grown by 0.5. On a score of zero, _toCheck is queued as a non-header and
    /// removed from _headers. Otherwise every unprocessed stackable collider touching it joins
    /// _headers and leaves _nonHeaders.
    /// </summary>
    private bool IsHeader(Collider2D _toCheck, in List<Collider2D> _allColliders, ref List<Collider2D> _nonHeadersTemp,
                        ref List<Collider2D> _nonHeaders, ref List<Collider2D> _headers, ref List<Collider2D> _toExclude)
    {
        // The difference is always (0, −0.01) whatever the position, so the angle below is always
        // 180 and the extents (0.005, 0.01).
        var dir = (Vector2)_toCheck.transform.position - new Vector2(_toCheck.transform.position.x, _toCheck.transform.position.y + 0.01f);
        var contacts = new List<ContactPoint2D>();
        // Fills the list with the contacts from the last physics step; the list's own count is
        // used from here on.
        var count = _toCheck.GetContacts(contacts);
        
        // No adjacent collider
        if(contacts.Count <= 0)
        {
            // A piece touching nothing can't carry the stack, so it is queued as a non-header
            // unless already listed, and it is dropped from the headers.
            if (_nonHeaders.Contains(_toCheck) == false
                && _nonHeadersTemp.Contains(_toCheck) == false)
                _nonHeadersTemp.Add(_toCheck);
            _headers.Remove(_toCheck);
            return false;
        }
        
        
        var normal = 0f;
        if(dir.x == 0)
            normal = dir.y < 0 ? 90: 270;
        else
            normal = Mathf.Atan(dir.y / dir.x) * 57.29578f;
        normal += 90;
        
        var extents = new Vector2((Mathf.Abs(dir.x) + 0.01f) / 2, (Mathf.Abs(dir.y) + 0.01f) / 2);
        var zAngle  = 360 - normal;
        var i = 0;

        foreach (var contactPoint in contacts)
        {
            if(contactPoint.normal.y < 0)
                ++i;
        }
        // Two or more contacts with a downward normal (y below zero) set this flag, which skips
        // the corner-reached test and always tries the bottom-midpoint rule when no top corner is
        // covered.
        bool needRecontact = i >= 2 && contacts.Count >= 2;
        
        // Normalised, so the extents only need to be non-zero: the corners below sit one world
        // unit out on each local axis whatever the collider's size.
        Vector2 localUp    = (_toCheck.transform.up * extents.y).normalized;
        Vector2 localRight = (_toCheck.transform.right * extents.x).normalized;
        // Scene-view rays for debugging, with no effect on the result.
        Debug.DrawRay(_toCheck.transform.position, localUp * 2);
        Debug.DrawRay(_toCheck.transform.position, -localUp * 2);
        Debug.DrawRay(_toCheck.transform.position, localRight * 2);
        Debug.DrawRay(_toCheck.transform.position, -localRight * 2);
        
        var corners = new Vector2[4]
        {
            (Vector2)_toCheck.transform.position + -localRight + localUp,
            (Vector2)_toCheck.transform.position + localRight + localUp,
            (Vector2)_toCheck.transform.position + -localRight + -localUp,
            (Vector2)_toCheck.transform.position + localRight + -localUp,
        };
        
        // For each touching stackable collider. The corner tests read all of contacts, not just
        // this one, so every iteration reaches the same score; this contact only decides which
        // collider is promoted.
        foreach (var contact in contacts)
        {
            if(_allColliders.Contains(contact.collider) == false)
                continue;
            
            var topLeftHasContact = false;
            var topRightHasContact = false;
            var startBoxHasContact = false;
            
            var topLeft = corners[0];
            var topRight = corners[1];
            var bottomLeft = corners[2];
            var bottomRight = corners[3];
            var rad_bottomContact0 = 999999f;
            var rad_bottomContact1 = 999999f;
            Vector2 bottomContact0 = Vector2.zero, bottomContact1 = Vector2.zero, topRightContact = Vector2.zero, topLeftContact = Vector2.zero;
            
            // Draws the tested square in the scene view for 99 seconds.
            Debug.DrawLine(bottomLeft, topLeft, Color.black, 99f);
            Debug.DrawLine(bottomLeft, bottomRight, Color.black, 99f);
            Debug.DrawLine(topLeft, topRight, Color.black, 99f);
            Debug.DrawLine(topRight, bottomRight, Color.black, 99f);
            
            for(var j = 0; j < contacts.Count; j++)
            {
                // Once any contact's bounds reach a corner the remaining contacts are skipped, so
                // the first such contact in list order decides.
                if(startBoxHasContact)
                    continue;
                
                // Bounds of the collider on the contact's rigidbody, 0.5 larger in width and
                // height, which is 0.25 on each side; Bounds is a struct, so only this copy
                // changes.
                var bounds = contacts[j].rigidbody.GetComponent<Collider2D>().bounds;
                var originalSize = bounds.size;
                bounds.size = originalSize + new Vector3(0.5f, 0.5f, 0f);
                var isValidNormal = true;
                
                if(topLeftHasContact == false)
                    topLeftHasContact = bounds.Contains(topLeft);
                if(topRightHasContact == false)
                    topRightHasContact = bounds.Contains(topRight);
                
                if(isValidNormal)
                {
                    var normalPos = contacts[j].point;
                    // Bottom corners are recorded only while a top corner is still uncovered; left
                    // is tested before right, so bounds holding both record only the left.
                    if(topLeftHasContact == false ||
                       topRightHasContact == false)
                    {
                        if(bounds.Contains(bottomLeft))
                        {
                            bottomContact0 = normalPos;
                            rad_bottomContact0 = Mathf.Atan2(normalPos.y - bottomLeft.y, normalPos.x - bottomLeft.x);
                        }
                        else if(bounds.Contains(bottomRight))
                        {
                            bottomContact1 = normalPos;
                            rad_bottomContact1 = Mathf.Atan2(normalPos.y - bottomRight.y, normalPos.x - bottomRight.x);
                        }
                    }

                    if(topLeftHasContact == false
                       && bounds.Contains(topLeft))
                        topLeftContact = normalPos;
                    
                    if(topRightHasContact == false
                        && bounds.Contains(topRight))
                        topRightContact = normalPos;
                }


                // Any covered corner ends the inner loop for this outer iteration.
                startBoxHasContact = bounds.Contains(bottomLeft) || 
                                     bounds.Contains(bottomRight) || 
                                     topLeftHasContact || 
                                     topRightHasContact;
            }
            
            
            var isStart = _toCheck.offset == Vector2.zero;
            var possibility = 0;
            // Without needRecontact and with no corner reached, all flags are false and the score
            // is 0.
            if(needRecontact == false)
            {
                if(startBoxHasContact == false)
                    possibility = (topLeftHasContact? 1: 0) + (topRightHasContact? 1: 0);
                else
                {
                    possibility = (topLeftHasContact? 1: 0) + (topRightHasContact? 1: 0);
                    if(possibility == 0)
                    {
                        // If only bottomContact0 = (−0.8, −1.2) was set, midPos is (−0.4, −0.6).
                        // With bottomLeft (−1, −1) and bottomRight (1, −1) the distances are about
                        // 0.72 and 1.46, and the nearer one, 0.72, is at least 0.4, so the score
                        // becomes 2. If neither point was set, midPos equals both and the score
                        // stays 0.
                        var midPos = (bottomContact0 + bottomContact1) * 0.5f;
                        var midPosDistanceFromLeft  = (midPos - bottomLeft).magnitude;
                        var midPosDistanceFromRight = (midPos - bottomRight).magnitude;
                        if(midPos != bottomContact0 &&
                           midPos != bottomContact1)
                        {
                            if(midPosDistanceFromLeft < midPosDistanceFromRight)
                                possibility = midPosDistanceFromLeft >= 0.4? 2: 0;
                            else
                                possibility = midPosDistanceFromRight >= 0.4? 2: 0;
                        }
                    }
                }
            }
            else
            {
                // Same scoring as above, applied whether or not a corner was reached.
                possibility = (topLeftHasContact? 1: 0) + (topRightHasContact? 1: 0);
                if(possibility == 0)
                {
                    var midPos = (bottomContact0 + bottomContact1) * 0.5f;
                    var midPosDistanceFromLeft  = (midPos - bottomLeft).magnitude;
                    var midPosDistanceFromRight = (midPos - bottomRight).magnitude;
                    if(midPos != bottomContact0 &&
                       midPos != bottomContact1)
                    {
                        if(midPosDistanceFromLeft < midPosDistanceFromRight)
                            possibility = midPosDistanceFromLeft >= 0.4? 2: 0;
                        else
                            possibility = midPosDistanceFromRight >= 0.4? 2: 0;
                    }
                }
            }
            
            
            
            // Any non-zero score promotes; whether it is 1 or 2 makes no further difference.
            switch(possibility)
            {
                case 0:
                    if (_nonHeaders.Contains(_toCheck) == false
                        && _nonHeadersTemp.Contains(_toCheck) == false)
                        _nonHeadersTemp.Add(_toCheck);
                    _headers.Remove(_toCheck);
                    break;
                default:
                    // Colliders already processed are not re-added, which keeps
                    // GetEndStackColliders from looping.
                    if(_toExclude.Contains(contact.collider) == false)
                    {
                        _headers.Add(contact.collider);
                        _nonHeaders.Remove(contact.collider);
                    }

                    break;
            }
        }
        
        // Only the committed list is checked, so a collider queued in _nonHeadersTemp during this
        // call still returns true.
        return _nonHeaders.Contains(_toCheck) == false;
    }
}
