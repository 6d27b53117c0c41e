/*
 * Pools and plays visual effects, plays sound effects, forwards screen shakes and exposes hit and
 * death tuning values. Play(type, pos) picks an Effect from that type's pool, preferring one not
 * in runningEffects and otherwise taking the one with the earliest last play time, then records it
 * as running. A coroutine started in OnEnable on the InvasionOfMutantDucks_IO.Instance host stops
 * and drops each running effect once stopEffectTime has passed since it was played. OnDisable
 * stops every pooled effect and empties the running list. Awake must run before Play, since it
 * allocates the cursor array and the running list.
 */
namespace InvasionOfMutantDucks_IO
{
    using Coffee.UIExtensions;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using Utilities;

    public partial class InvasionOfMutantDucks_IO_Effects : MonoBehaviour
    {
        #region Types.
        /// <summary>
        /// A struct holding only an array of reference-type Effects, so the copy returned by
        /// TryGetValue still points at the same pooled objects.
        /// </summary>
        [Serializable]
        public struct EffectQueue
        {
            [Serializable]
            public class Effect
            {
                #region Data members.
                [SerializeField]
                private GameObject root;
                [SerializeField]
                private Animator anim;
                [SerializeField]
                private UIParticle particles;
                private float lastPlayTime;
                #endregion

                #region Core methods.
                /// <summary>
                /// The animation is replayed only when more than 0.1 s has passed since the last
                /// play, or when lastPlayTime is about zero (never played, or reset by Stop). For
                /// example, after a play at 5.00 s, a call at 5.05 s skips the animation but still
                /// moves the root, plays the particles if any and sets lastPlayTime to 5.05.
                /// </summary>
                public void Play(Vector3 _pos)
                {
                    bool playAnimation = this.anim != null && this.anim.gameObject.activeInHierarchy && this.anim.runtimeAnimatorController != null && (Time.time > this.lastPlayTime + 0.1f || Utilities.Approximately(this.lastPlayTime, 0.0f));
                    bool playParticles = this.particles != null;

                    // Check all effects' views in hierarchy.
                    if (this.root.activeInHierarchy && (playAnimation || playParticles))
                    {
                        // Set position first.
                        this.root.transform.position = _pos;
                        // Scale and rotation are reset so a reused pooled object starts from an
                        // identity transform.
                        this.root.transform.localScale = Vector3.one;
                        this.root.transform.localEulerAngles = Vector3.zero;

                        // Play animation.
                        if (playAnimation)
                            this.anim.Play(Animator.StringToHash(InvasionOfMutantDucks_IO_Effects.CST_ANIM_PARAMETER));

                        // Play particles.
                        if (playParticles)
                        {
                            // Set position based on camera.
                            Camera camera = Utilities.GetOrthoCameraMain();
                            if (camera != null)
                            {
                                // The position goes into screen space and back through the ortho
                                // camera, and its z is then replaced by the parent canvas's local
                                // z, or 0 when there is no canvas.
                                Vector3 screenPos = RectTransformUtility.WorldToScreenPoint(camera, this.root.transform.position);
                                Vector3 newPos = camera.ScreenToWorldPoint(screenPos);

                                Canvas canvas = this.root.GetComponentInParent<Canvas>();
                                newPos.z = canvas != null && canvas.transform is RectTransform rectTransform ? rectTransform.localPosition.z : 0.0f;

                                this.root.transform.position = newPos;
                            }

                            // Play particles.
                            if (!this.particles.isPlaying)
                                this.particles.Play(true);
                        }

                        // Set whenever anything played; the pool's oldest-effect choice and the
                        // cleaner's timeout both read this time.
                        this.lastPlayTime = Time.time;
                    }
                }

                /// <summary>
                /// Uses the same 0.1 s window as Play, so a Stop within 0.1 s of a play leaves the
                /// animation and lastPlayTime as they are. Particles are stopped and cleared only
                /// while they are playing.
                /// </summary>
                public void Stop()
                {
                    bool stopAnimation = this.root.activeInHierarchy && this.anim != null && this.anim.runtimeAnimatorController != null && (Time.time > this.lastPlayTime + 0.1f || Utilities.Approximately(this.lastPlayTime, 0.0f));
                    bool stopParticles = this.root.activeInHierarchy && this.particles != null && this.particles.isPlaying;

                    if (stopAnimation)
                    {
                        // Jumps to the end of the state named "None", on layer -1, to reset the
                        // animation.
                        if (this.anim.gameObject.activeInHierarchy && this.anim.enabled)
                            this.anim.Play("None", -1, 1.0f);

                        // Stopping clears the time, so a replay right after a stop is not held off.
                        this.lastPlayTime = 0.0f;
                    }

                    if (stopParticles)
                        this.particles.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
                }

                public float GetLastPlayTime() { return this.lastPlayTime; }
                #endregion
            }

            public Effect[] effects;
        }

        [Serializable]
        public struct SoundEffect
        {
            #region Data members.
            public AudioSource source;
            public AudioClip[] clips;
            public float volume;
            #endregion

            #region Core methods.
            /// <summary>
            /// Nothing happens without a source, with an inactive source object, or with an empty
            /// clips array. The clip is whatever Utilities.Choose returns from clips.
            /// </summary>
            public void Play()
            {
                if (this.source != null && this.source.gameObject.activeInHierarchy && this.clips.Length > 0)
                {
                    this.source.clip = Utilities.Choose(this.clips);
                    this.source.volume = this.volume;
                    this.source.Play();
                }
            }
            #endregion
        }
        #endregion

        #region Inspector methods.
        private const string CST_ANIM_PARAMETER = "Play";

        /// <summary>
        /// Time in seconds after a play at which C_EffectCleaner stops a running effect.
        /// </summary>
        [Separator("Instantiated effects")]
        [SerializeField]
        private float stopEffectTime;
        [SerializeField]
        private SerializableDictionary<EEffectType, EffectQueue> poolEffects;
        [Header("Sound")]
        [SerializeField]
        private SerializableDictionary<ESoundEffectType, SoundEffect> soundSFXs;

        [Separator("Screen shake")]
        [SerializeField]
        private TransformShakerModule shakerModule;

        [Separator("Misc")]
        [SerializeField]
        private float hitFXDuration;
        [SerializeField, Range(0.0f, 1.0f)]
        private float hitFXValue;
        [SerializeField]
        private bool hitFXFadeOut;
        [SerializeField]
        private AnimationCurve hitFXFadeOutCurve;
        [Space]
        [SerializeField]
        private float hitPunchDuration;
        [SerializeField]
        private Vector2 hitPunchValue;
        [SerializeField]
        private Vector2 punchRefSize;
        [SerializeField]
        private bool hitPunchFadeOut;
        [SerializeField]
        private AnimationCurve hitPunchFadeOutCurve;
        [Space]
        [SerializeField]
        private float deathFXDuration;
        [SerializeField]
        private AnimationCurve deathFXCurve;
        #endregion

        #region Data members.
        /// <summary>
        /// One pool cursor per EEffectType, indexed by the enum's int value, so values must stay
        /// below COUNT.
        /// </summary>
        private int[] nextRunningEffectIndex;
        /// <summary>
        /// Effects played and not yet stopped, used to skip busy effects when choosing from a pool.
        /// </summary>
        private List<EffectQueue.Effect> runningEffects;
        /// <summary>
        /// Handle of the cleaner coroutine, which runs on the Instance host rather than on this
        /// component.
        /// </summary>
        private Coroutine effectCleanerCoroutine;
        #endregion

        #region Engine methods.
        void Awake()
        {
            this.nextRunningEffectIndex = new int[(int)EEffectType.COUNT];
            this.runningEffects = new List<EffectQueue.Effect>();
        }

        void OnEnable()
        {
            this.effectCleanerCoroutine = InvasionOfMutantDucks_IO.Instance.StartCoroutine(this.C_EffectCleaner());
        }

        void OnDisable()
        {
            this.StopAll();
        }
        #endregion

        #region Instantiation methods.
        /// <summary>
        /// Returns silently when the type has no pool or the pool is empty, unlike PlaySound, which
        /// logs a warning.
        /// </summary>
        public void Play(EEffectType _type, Vector3 _pos)
        {
            if (this.poolEffects.TryGetValue(_type, out EffectQueue queue))
            {
                if (queue.effects.Length > 0)
                {
                    int typeId = (int)_type;
                    EffectQueue.Effect chosenEffect = null;

                    // Search for a next effect that's not used.
                    for (int count = 0; chosenEffect == null && count < queue.effects.Length; ++count)
                    {
                        // Advances the per-type cursor so successive hits rotate through the pool;
                        // the array holds one cursor for each effect type.
                        this.nextRunningEffectIndex[typeId] = this.nextRunningEffectIndex[typeId].Next(queue.effects.Length);

                        if (!this.runningEffects.Contains(queue.effects[this.nextRunningEffectIndex[typeId]]))
                            chosenEffect = queue.effects[this.nextRunningEffectIndex[typeId]];
                    }

                    // Every pooled effect is running, so the one with the smallest last play time
                    // is reused: with times 3.0, 1.5 and 2.2, the second is stopped and replayed.
                    if (chosenEffect == null)
                    {
                        // Search for the oldest running effect.
                        chosenEffect = queue.effects[0];

                        foreach (EffectQueue.Effect candidateEffect in queue.effects)
                        {
                            if (candidateEffect != chosenEffect && candidateEffect.GetLastPlayTime() < chosenEffect.GetLastPlayTime())
                                chosenEffect = candidateEffect;
                        }

                        // Stop effect and remove it from running list.
                        chosenEffect.Stop();
                        _ = this.runningEffects.Remove(chosenEffect);
                    }

                    // Play the effect and add it to the running list.
                    chosenEffect.Play(_pos);
                    this.runningEffects.Add(chosenEffect);
                }
            }
        }

        /// <summary>
        /// Stops every pooled effect of every type, not just those in runningEffects.
        /// </summary>
        public void StopAll()
        {
            foreach (KeyValuePair<EEffectType, EffectQueue> effectPair in this.poolEffects)
            {
                foreach (EffectQueue.Effect effect in effectPair.Value.effects)
                {
                    effect.Stop();
                }
            }

            // Remove all active effects from list.
            this.runningEffects.Clear();
        }

        private IEnumerator C_EffectCleaner()
        {
            while (true)
            {
                for (int i = 0; i < this.runningEffects.Count; ++i)
                {
                    // With stopEffectTime 2 and a play at 10 s, the effect is stopped on the first
                    // frame after 12 s.
                    if (Time.time > this.runningEffects[i].GetLastPlayTime() + this.stopEffectTime)
                    {
                        this.runningEffects[i].Stop();
                        _ = this.runningEffects.Remove(this.runningEffects[i]);
                        // Remove shifts the later entries down by one, so the index steps back to
                        // check the element that moved into this slot.
                        --i;
                    }
                }

                // Checks once per frame for the lifetime of the host.
                yield return null;
            }
        }
        #endregion

        #region Sound methods.
        public void PlaySound(ESoundEffectType _type)
        {
            if (this.soundSFXs.TryGetValue(_type, out SoundEffect sfx))
            {
                sfx.Play();
            }
            else
            {
                Debug.LogWarning("Couldn't find sound effect for type " + _type + ".");
            }
        }
        #endregion

        #region Screen shake methods.
        public void Shake(float _intensity)
        {
            if (this.shakerModule != null)
            {
                this.shakerModule.Shake(_intensity);
            }
            else
            {
                Debug.LogError("Camera shake module null.");
            }
        }
        #endregion

        #region Misc getters.
        /// <summary>
        /// These values are only read through the getters below.
        /// </summary>
        public float GetHitFXDuration() { return this.hitFXDuration; }
        public float GetHitFXValue() { return this.hitFXValue; }
        public bool GetHitFXFadeOut() { return this.hitFXFadeOut; }
        public AnimationCurve GetHitFXFadeOutCurve() { return this.hitFXFadeOutCurve; }

        public float GetHitPunchDuration() { return this.hitPunchDuration; }
        /// <summary>
        /// Each axis is scaled by sizeDelta relative to punchRefSize, and an axis whose configured
        /// value is not positive gives 0. With sizeDelta.x 200, punchRefSize.x 100 and
        /// hitPunchValue.x 10, x is 20.
        /// </summary>
        public Vector2 GetHitPunchValue(Vector2 _sizeDelta) { return new Vector2(this.hitPunchValue.x > 0.0f ? _sizeDelta.x / this.punchRefSize.x * this.hitPunchValue.x : 0.0f, this.hitPunchValue.y > 0.0f ? _sizeDelta.y / this.punchRefSize.y * this.hitPunchValue.y : 0.0f); }
        public bool GetHitPunchFadeOut() { return this.hitPunchFadeOut; }
        public AnimationCurve GetHitPunchFadeOutCurve() { return this.hitPunchFadeOutCurve; }

        public float GetDeathFXDuration() { return this.deathFXDuration; }
        public AnimationCurve GetDeathFXCurve() { return this.deathFXCurve; }
        #endregion
    }
}
