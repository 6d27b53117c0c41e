/*
 * Runs a punching duel between a red duck, driven by the held mouse button or by calls to Punch,
 * and a blue duck that strikes on its own every delayBetweenHurt seconds. Each hit raises a
 * counter and goes through AnimateDucks, which picks a mood stage from the higher of the two hit
 * ratios against a target count drawn in Restart. FixedUpdate polls both sides and then
 * CheckWinCondition, which, once either counter reaches the target, starts KnockHeadOff and the
 * transition and sets isInTransition so no further hits count. OnEnable resets all state through
 * Restart, and OnDisable clears animator parameters, particles and the running end coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using Coffee.UIExtensions;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Prefabs.UI.Task_Panels.Arcade
{
    public class PunchAndDuck_IO : TaskPanel
    {
        #region Animations

        /// <summary>
        /// Index of the hurt layer in both animators; a duck's death zeroes this layer's weight on
        /// the other duck's animator.
        /// </summary>
        private const int CST_ANIM_LAYER_HURT = 1;
        private const string CST_ANIM_PARAM_DEAD = "IsDead";
        private const string CST_ANIM_PARAM_PUNCH = "Punch";
        private const string CST_ANIM_PARAM_HURT = "Hurt";
        private const string CST_ANIM_PARAM_DAMAGED = "Damaged";

        [Separator("General Animation")]
        [SerializeField]
        private AnimationCurve punchEffectAnimationCurve;
        [Separator("Duck Red Animation")]
        [SerializeField]
        private Animator redDuckAnimator;

        [Separator("Duck Blue Animation")]
        [SerializeField]
        private Animator blueDuckAnimator;

        [Separator("End Animation")]
        [SerializeField]
        private Image redDuckKnockHeadOffPivot;
        [SerializeField]
        private Transform redDuckKnockHeadOffEndPoint;
        [SerializeField]
        private UIParticle redDuckKnockHeadOffEffect;
        [SerializeField]
        private Image blueDuckKnockHeadOffPivot;
        [SerializeField]
        private Transform blueDuckKnockHeadOffEndPoint;
        [SerializeField] 
        private UIParticle blueDuckKnockHeadOffEffect;
        [SerializeField, PositiveValueOnly]
        private float knockHeadOffDelay;
        [SerializeField, PositiveValueOnly]
        private float knockHeadOffDuration;
        [SerializeField]
        private AnimationCurve knockHeadOffAnimationCurve;
        [SerializeField]
        private float knockHeadOffCurveFactor;
        /// <summary>
        /// Index into photographs of the mood set now playing; SetMood only switches sets when its
        /// computed index differs from this one.
        /// </summary>
        private int currentPhotographsMoodPlaying;
        
        #endregion Animations

        [Separator("General")]
        [SerializeField] 
        private AnimatedPixelTransition transition;

        [Separator("Gameplay")]
        [SerializeField, MinMaxRange(1, 200)]
        private MinMaxRangeInt targetHitCount; // More accessible via a MinMaxRange for future alterations.
        [SerializeField, PositiveValueOnly]
        private float minDelayBetweenPunches;
        [SerializeField, PositiveValueOnly]
        private float delayBetweenHurt;
        
        [Separator("Effects")]
        [SerializeField]
        private TransformShakerModule shaker;
        [SerializeField]
        private ParticleSystem[] photographs;
        [SerializeField]
        private UIParticle[] redDuckPunch;
        [SerializeField]
        private UIParticle[] redDuckSteam;
        [SerializeField]
        private UIParticle[] redDuckImpact;
        [SerializeField]
        private UIParticle[] blueDuckPunch;
        [SerializeField]
        private UIParticle[] blueDuckSteam;
        [SerializeField]
        private UIParticle[] blueDuckImpact;

        [Separator("Sound")]
        [SerializeField]
        private AudioSource redDuckAudio;
        [SerializeField]
        private AudioSource blueDuckAudio;
        [SerializeField]
        private AudioClip[] sfx;
        
        private float lastPunchTime;
        private int currentHitCount; // Count of all hits player did towards enemy.
        private float lastHurtTime;
        private int currentHurtCount; // Count of all hits player received from enemy.
        /// <summary>
        /// Fixed for the whole round; both counters are compared against it in CheckWinCondition.
        /// </summary>
        private int currentTargetHitCount;
        /// <summary>
        /// Set only when the transition finishes, or at once if there is none; it stops FixedUpdate
        /// until Restart clears it.
        /// </summary>
        private bool isPaused;
        private bool isInTransition;
        private const float AUDIO_SOUND_VOLUME = 0.7f;

        private Coroutine endAnimationCoroutine;
        
        /// <summary>
        /// Clears the dead and hurt flags and the damaged trigger so a re-enabled panel starts from
        /// idle, and stops the end coroutine so a head does not keep moving or report a result
        /// after the panel is disabled.
        /// </summary>
        private void StopAnimations()
        {
            redDuckAnimator?.SetBool(CST_ANIM_PARAM_HURT, false);
            blueDuckAnimator?.SetBool(CST_ANIM_PARAM_HURT, false);
            redDuckAnimator?.SetBool(CST_ANIM_PARAM_DEAD, false);
            blueDuckAnimator?.SetBool(CST_ANIM_PARAM_DEAD, false);
            redDuckAnimator?.ResetTrigger(CST_ANIM_PARAM_DAMAGED);
            blueDuckAnimator?.ResetTrigger(CST_ANIM_PARAM_DAMAGED);
            
            // Stop Effects
            StopAllParticlesFXs();
            
            if (endAnimationCoroutine != null)
                StopCoroutine(endAnimationCoroutine);
        }

        /// <summary>
        /// Undoes what KnockHeadOff leaves behind: the head image it disabled and the rotation it
        /// applied (its position is restored by the coroutine itself). The stopped photograph sets
        /// stay silent until SetMood picks an index other than the current one.
        /// </summary>
        private void RestartAnimations()
        {
            // Restart Effects
            foreach (var p in photographs)
                p.Stop();

            // Restart heads animation.
            var r_pivotTransform = redDuckKnockHeadOffPivot.rectTransform;
            redDuckKnockHeadOffPivot.enabled = true;
            r_pivotTransform.localEulerAngles = Vector3.zero;
            redDuckKnockHeadOffEffect.gameObject.SetActive(false);
            
            var b_pivotTransform = blueDuckKnockHeadOffPivot.rectTransform;
            blueDuckKnockHeadOffPivot.enabled = true;
            b_pivotTransform.localEulerAngles = Vector3.zero;
            blueDuckKnockHeadOffEffect.gameObject.SetActive(false);
        }

        /// <summary>
        /// Both callers bump their counter before calling this, so the mood already reflects the
        /// new hit. The clip index follows the player's hit count even for enemy punches: with 3
        /// clips and 4 player hits, clip 1 plays.
        /// </summary>
        private void AnimateDucks(Animator _puncher, Animator _hurt, AudioSource _audio)
        {
            SetMood(GetOverallProgress());
            
            _puncher.SetTrigger(CST_ANIM_PARAM_PUNCH);
            _hurt.SetTrigger(CST_ANIM_PARAM_DAMAGED);
            _puncher.SetBool(CST_ANIM_PARAM_HURT, false);
            _hurt.SetBool(CST_ANIM_PARAM_HURT, false);
            
            if (sfx != null && sfx.Length > 0)
                _audio.PlayOneShot(sfx[currentHitCount % sfx.Length]);
        }

        /// <summary>
        /// Particles that are inactive in the hierarchy or disabled are skipped rather than played.
        /// </summary>
        private void PlayPunchEffectsFromRedDuck()
        {
            foreach (var p in redDuckPunch)
            {
                if (!p.isActiveAndEnabled) continue;
                p.Play();
            }

            foreach (var p in redDuckImpact)
            {
                if (!p.isActiveAndEnabled) continue;
                p.Play();
            }
        }
        
        private void PlayPunchEffectsFromBlueDuck()
        {
            foreach (var p in blueDuckPunch)
            {
                if (!p.isActiveAndEnabled) continue;
                p.Play();
            }

            foreach (var p in blueDuckImpact)
            {
                if (!p.isActiveAndEnabled) continue;
                p.Play();
            }
        }

        private void PlayParticlesFX(UIParticle[] _p)
        {
            foreach (var p in _p)
            {
                if (!p.isActiveAndEnabled) continue;
                p.Play();
            }
        }

        private void StopParticlesFX(UIParticle[] _p)
        {
            foreach (var p in _p)
            {
                if (!p.isActiveAndEnabled) continue;
                p.Stop();
            }
        }

        private void StopAllParticlesFXs()
        {
            StopParticlesFX(blueDuckPunch);
            StopParticlesFX(blueDuckSteam);
            StopParticlesFX(blueDuckImpact);
            StopParticlesFX(redDuckPunch);
            StopParticlesFX(redDuckSteam);
            StopParticlesFX(redDuckImpact);
        }

        private void OnTransitionAnimationFinished()
        {
            isPaused = true;
        }

        /// <summary>
        /// Maps a 0..1 progress to one of four mood stages, e.g. 0.4 becomes 40 and falls into the
        /// 50 case, giving index 1; exactly 0 gives index 0 and also stops every duck particle
        /// effect.
        /// </summary>
        private void SetMood(float _progress)
        {
            _progress *= 100f;
            var r_index = 0;

            switch (_progress)
            {
                case <= 0f:
                    r_index = 0;
                    StopAllParticlesFXs();
                    break;
                case <= 25f:
                    r_index = 0;
                    break;
                case <= 50:
                    r_index = 1;
                    break;
                case <= 75f:
                    r_index = 2;
                    break;
                default:
                    r_index = 3;
                    break;
            }

            if (photographs != null)
            {
                // The length check means a stage with no matching photograph set is ignored, and
                // an empty array never gets indexed.
                if (r_index != currentPhotographsMoodPlaying && r_index < photographs.Length)
                {
                    photographs[currentPhotographsMoodPlaying].Stop();
                    // Child UIParticle components are stopped and started by hand alongside the
                    // parent particle system.
                    foreach (var t_child in photographs[currentPhotographsMoodPlaying].transform.GetComponentsInChildren<UIParticle>())
                        t_child.Stop();
                    currentPhotographsMoodPlaying = r_index;
                    photographs[currentPhotographsMoodPlaying].Play();
                    foreach (var t_child in photographs[currentPhotographsMoodPlaying].transform.GetComponentsInChildren<UIParticle>())
                        t_child.Play();
                    
                    // Each stage change swaps impact bursts for steam on both ducks.
                    StopParticlesFX(redDuckImpact);
                    PlayParticlesFX(redDuckSteam);
                    StopParticlesFX(blueDuckImpact);
                    PlayParticlesFX(blueDuckSteam);
                }
            }
        }
        
        /// <summary>
        /// At exactly zero progress the steam is swapped for impact; past 75% the red duck is set
        /// dead, which also turns off the blue duck's hurt layer.
        /// </summary>
        private void SetRedDuckDamageAnimCoeff(float _progress)
        {
            _progress *= 100f;

            if (Mathf.Approximately(_progress, 0f))
            {
                StopParticlesFX(redDuckSteam);
                PlayParticlesFX(redDuckImpact);
            }
            else if (_progress > 75f)
            {
                SetRedDuckDeadAnim(true);
            }
        }
        
        private void SetBlueDuckDamageAnimCoeff(float _progress)
        {
            _progress *= 100f;

            if (Mathf.Approximately(_progress, 0f))
            {
                StopParticlesFX(blueDuckSteam);
                PlayParticlesFX(blueDuckImpact);
            }
            else if (_progress > 75f)
            {
                SetBlueDuckDeadAnim(true);
            }
        }

        /// <summary>
        /// Besides the dead flag, the opposite duck's hurt layer is muted while this one is dead
        /// and restored to full weight when it is not.
        /// </summary>
        private void SetRedDuckDeadAnim(bool _dead)
        {
            redDuckAnimator.SetBool(CST_ANIM_PARAM_DEAD, _dead);

            if (_dead)
            {
                blueDuckAnimator.SetLayerWeight(CST_ANIM_LAYER_HURT, 0f);
            }
            else
            {
                blueDuckAnimator.SetLayerWeight(CST_ANIM_LAYER_HURT, 1f);
            }
        }

        private void SetBlueDuckDeadAnim(bool _dead)
        {
            blueDuckAnimator.SetBool(CST_ANIM_PARAM_DEAD, _dead);

            if (_dead)
            {
                redDuckAnimator.SetLayerWeight(CST_ANIM_LAYER_HURT, 0f);
            }
            else
            {
                redDuckAnimator.SetLayerWeight(CST_ANIM_LAYER_HURT, 1f);
            }
        }
        
        /// <summary>
        /// Swings the losing duck's head from its pivot toward the end point, then hides it, plays
        /// the matching knock-off particles and reports the result. _win selects both the effect
        /// and the rotation direction.
        /// </summary>
        private IEnumerator KnockHeadOff(bool _win, Image _pivot, Transform _headEndPoint)
        {
            // Wait for the head damage knock.
            yield return new WaitForSeconds(knockHeadOffDelay);
            
            var r_pivotStartPos = _pivot.rectTransform.anchoredPosition;
            // The end point is converted into the pivot parent's local space so it can be
            // interpolated against anchoredPosition.
            Vector2 r_pivotEndPos = _pivot.rectTransform.parent.InverseTransformPoint(_headEndPoint.position);
            var r_pivotStartEuler = _pivot.rectTransform.localEulerAngles;
            var t_elapsed = 0f;
            
            // Position moves linearly while rotation follows the curve scaled by the factor, e.g.
            // with duration 0.5, after 0.25 s the ratio is 0.5, and a curve value of 0.5 with
            // factor 90 adds 45 degrees. A zero duration skips the loop entirely.
            while (t_elapsed < knockHeadOffDuration)
            {
                t_elapsed += Time.deltaTime;
                var t_ratio = Mathf.Clamp01(t_elapsed / knockHeadOffDuration);
                var t_coeff = knockHeadOffCurveFactor * knockHeadOffAnimationCurve.Evaluate(t_ratio);
                
                _pivot.rectTransform.anchoredPosition = Vector2.Lerp(r_pivotStartPos, r_pivotEndPos, t_ratio);
                _pivot.rectTransform.localEulerAngles = new Vector3( 
                    r_pivotStartEuler.x,
                    r_pivotStartEuler.y,
                    r_pivotStartEuler.z + (_win ? t_coeff : -t_coeff));

                yield return null;
            }

            // Show the head flying in the air.
            _pivot.enabled = false;
            // Only the position is put back here; the rotation stays until RestartAnimations
            // zeroes it.
            _pivot.rectTransform.anchoredPosition = r_pivotStartPos;
            var r_knokHeadOffEffect = _win ? blueDuckKnockHeadOffEffect : redDuckKnockHeadOffEffect;
            r_knokHeadOffEffect.gameObject.SetActive(true);
            r_knokHeadOffEffect.Play();
            // The round's end: the blue duck knocked out wins the task, the red one fails it.
            Win(_win);
        }
        
        #region Unity Callbacks

        /// <summary>
        /// Each enable starts a fresh round with a newly drawn target.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();
        
            Restart();
        }

        private void OnDisable()
        {
            StopAnimations();
        }
        
        /// <summary>
        /// Both clocks start at the current time, so neither duck can strike within the first delay
        /// plus the 0.2 s latency that FixedUpdate adds.
        /// </summary>
        private void Restart()
        {
            lastPunchTime = Time.time;
            lastHurtTime = Time.time;
            currentHitCount = 0;
            currentHurtCount = 0;
            isPaused = false;
            isInTransition = false;
            redDuckAudio.volume = AUDIO_SOUND_VOLUME;
            blueDuckAudio.volume = AUDIO_SOUND_VOLUME;
            currentTargetHitCount = Mathf.RoundToInt(Random.Range(targetHitCount.RangeStart, targetHitCount.RangeEnd));
            currentPhotographsMoodPlaying = 0;
            
            RestartAnimations();
        }

        /// <summary>
        /// Skips all input and enemy timing once the round has ended or paused. The player side is
        /// checked before the enemy side, so both can strike in the same step.
        /// </summary>
        private void FixedUpdate()
        {
            if (isPaused)
                return;

            if (isInTransition)
                return;

            var t_time = Time.time;
            var t_latency = 0.2f;
            
            // Check for "player" hits
            var t_nextPunchTime = lastPunchTime + minDelayBetweenPunches;
            // Wait a bit after the last hit so we don't suddenly see a duck move for nothing 
            if (Input.GetMouseButton(0) && t_time > t_nextPunchTime + t_latency)
            {
                Punch();
            }

            // Check for "enemy" hurts
            var t_nextHurtTime = lastHurtTime + delayBetweenHurt;
            // Wait a bit after the last hit so we don't suddenly see a duck move for nothing 
            if (t_time > t_nextHurtTime + t_latency)
            {
                // Clamped so the enemy count never passes the target, which caps the enemy ratio
                // at 1.
                currentHurtCount = Mathf.Clamp(currentHurtCount + 1, 0, currentTargetHitCount);
                
                AnimateDucks(blueDuckAnimator, redDuckAnimator, blueDuckAudio);
                
                PlayPunchEffectsFromBlueDuck();
                
                // Reset clock after enemy punched.
                lastHurtTime = t_time;
            }

            // Runs every step until a round end sets isInTransition, after which the early return
            // stops it.
            CheckWinCondition();
        }
        #endregion Unity Callbacks

        /// <summary>
        /// Callable from outside FixedUpdate; it applies only minDelayBetweenPunches, not the extra
        /// 0.2 s latency, and is ignored once the round has ended.
        /// </summary>
        public void Punch()
        {
            if (isInTransition)
                return;
            
            var r_nextPunchTime = lastPunchTime + minDelayBetweenPunches;
            if (Time.time < r_nextPunchTime)
                return;
            
            currentHitCount++;
            lastPunchTime = Time.time;
            
            AnimateDucks(redDuckAnimator, blueDuckAnimator, redDuckAudio);
            
            PlayPunchEffectsFromRedDuck();
        }

        /// <summary>
        /// Float division so partial progress is kept, e.g. 6 hits of a target of 12 gives 0.5.
        /// </summary>
        private float GetPlayerProgress()
        {
            return (float)currentHitCount / currentTargetHitCount;
        }

        private float GetEnemyProgress()
        {
            return (float)currentHurtCount / currentTargetHitCount;
        }

        /// <summary>
        /// E.g. player at 0.3 and enemy at 0.8 yields 0.8, which SetMood maps to the top stage;
        /// anything at or above 1 is returned as 1.
        /// </summary>
        private float GetOverallProgress()
        {
            var r_playerProgress = GetPlayerProgress();
            var r_enemyProgress = GetEnemyProgress();

            // Take the higher progress as we want the most advantaged to show all
            // it's fierceness (sweats too) 
            var r_higherProgress = Mathf.Max(r_playerProgress, r_enemyProgress);

            return r_higherProgress >= 1f ? 1f : r_higherProgress;
        }

        /// <summary>
        /// The player's count is tested first, so if both counts reach the target in the same step
        /// the player's side wins.
        /// </summary>
        private void CheckWinCondition()
        {
            // Target reached!
            if (currentHitCount >= currentTargetHitCount)
            {
                Debug.LogError("WIN!");
                Debug.LogError($"Start End by player! IsInTransition? {isInTransition}");
                SetBlueDuckDeadAnim(true);
                endAnimationCoroutine = StartCoroutine(KnockHeadOff(true, blueDuckKnockHeadOffPivot, blueDuckKnockHeadOffEndPoint));
                isInTransition = true;
                if (transition)
                {
                    // Removing the handler before adding it keeps it attached once even if an
                    // earlier round already subscribed it.
                    transition.OnTransitionAnimationFinished -= OnTransitionAnimationFinished;
                    transition.OnTransitionAnimationFinished += OnTransitionAnimationFinished;
                    transition.gameObject.SetActive(true);
                }
                else
                {
                    // Without a transition the panel pauses at once; the knock-off coroutine still
                    // runs because the pause only blocks FixedUpdate.
                    OnTransitionAnimationFinished();
                }
            }
            else if (currentHurtCount >= currentTargetHitCount)
            {
                Debug.LogError("LOOSE...");
                Debug.LogError($"End by enemy! IsInTransition? {isInTransition}");
                // Mirrors the player branch with the red duck dead and the rotation reversed.
                SetRedDuckDeadAnim(true);
                endAnimationCoroutine = StartCoroutine(KnockHeadOff(false, redDuckKnockHeadOffPivot, redDuckKnockHeadOffEndPoint));
                isInTransition = true;
                if (transition)
                {
                    transition.OnTransitionAnimationFinished -= OnTransitionAnimationFinished;
                    transition.OnTransitionAnimationFinished += OnTransitionAnimationFinished;
                    transition.gameObject.SetActive(true);
                }
                else
                {
                    OnTransitionAnimationFinished();
                }
            }
        }
    }
}
