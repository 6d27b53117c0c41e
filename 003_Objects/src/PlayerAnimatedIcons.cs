using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Utilities;

public partial class PlayerAnimatedIcons : MonoBehaviour
{
    /// <summary>
    /// Keys of the serialized animations dictionary; None is a value like the others and still
    /// needs an entry to play.
    /// </summary>
    public enum AnimatedIcon
    {
        None,
        Danger,
        Alert,
        Task,
        MusicMinigame
    }

    // Structure
    [System.Serializable]
    private struct AnimatedIconClip
    {
        [Header("Main")]
        public SpriteRenderer animationRenderer;
        /// <summary>
        /// Frames per second for the sprite sequence, kept at 1 or more so the frame step division
        /// never divides by zero.
        /// </summary>
        [Range(1, 60)] public int framerate;
        public Sprite[] sprites;

        [Header("Additional")]
        public bool useScaleAnim;
        public float scaleAnimSpeed;
        public float scaleAnimAmplitude;
        public AnimationCurve scaleAnimCurve01;
        [Space]
        public bool useRotationAnim;
        public float rotationAnimSpeed;
        public float rotationAnimDegreeAmplitude;
        public AnimationCurve rotationAnimCurve01;
    }

    private class AnimationIcon
    {
        public AnimatedIcon animatedIcon;
        public int frame;
        /// <summary>
        /// Time accumulated toward the next sprite frame, kept apart from timeIterator, which
        /// drives the scale and rotation curves.
        /// </summary>
        public float timeFrameIterator;
        public float timeIterator;
        /// <summary>
        /// Seconds a full sprite cycle takes, for example 12 sprites at 24 fps gives 0.5.
        /// </summary>
        public float frameStep;
        public float blendSpeedMultiplier;
        public float blendAnimationMultiplier;
        public float speedMultiplier;
        public float animationMultiplier;

        /// <summary>
        /// The multipliers go into the blend fields; speedMultiplier and animationMultiplier keep
        /// their default of zero.
        /// </summary>
        public AnimationIcon(AnimatedIcon _icon, float _frameStep, float _speedMultiplier = 1f, float _animationMultiplier = 1f)
        {
            this.animatedIcon = _icon;
            this.frameStep = _frameStep;
            this.blendSpeedMultiplier = _speedMultiplier;
            this.blendAnimationMultiplier = _animationMultiplier;
        }
    }

    // Variables
    [Separator("Animations", true)]
    [SerializeField] private Sprite emptyAnimationFrame;
    [SerializeField] private SerializableDictionary<AnimatedIcon, AnimatedIconClip> animations;

    private List<AnimationIcon> activeAnimations = new List<AnimationIcon>();
    private Coroutine animationCoroutine = null;

    // Methods

    // Function called when the MonoBehaviour becomes disabled.
    private void OnDisable()
    {
        // Clears every icon and the coroutine so nothing keeps animating while the object is
        // inactive.
        StopAll();
    }

    // Method that plays "_animatedIcon" indefinitely until "Stop" is called.
    // _speedMultiplier adjusts animation playing speed over time,
    // while _animationMultiplier "squishes" _frameStep between highest and lowest value from animation.
    // Minimal difference between _frameStep and _animationMultiplier is noticeable, but can result in errors
    // as the animation would stop before the last frame of the animation is played. 
    public void Play(AnimatedIcon _animatedIcon, float _speedMultiplier = 1f, float _animationMultiplier = 1f)
    {
        // Check if animations exist.
        if (!IsValidAnimation(_animatedIcon)) return;

        // Fetch components.
        AnimatedIconClip animatedIconClip = animations[_animatedIcon];

        // Start animation coroutine handler if there is not one available. This is to perform single animation updates.
        if (animationCoroutine == null)
        {
            // Only one coroutine drives every icon, so it is started once here and stopped again
            // when the last icon is removed.
            animationCoroutine = StartCoroutine(C_PlayAnimations());
        }

        // Add animation to the list of active icons.
        activeAnimations.Add
        (
            new AnimationIcon
            (
                _icon: _animatedIcon,
                _frameStep: animatedIconClip.sprites.Length / (float)animatedIconClip.framerate,
                _speedMultiplier: _speedMultiplier,
                _animationMultiplier: _animationMultiplier
            )
        );

        // Update icon on first frame
        UpdateAnimation(activeAnimations[activeAnimations.Count - 1]);
    }

    // Method that stops playing the animation.
    public void Stop(AnimatedIcon _animatedIcon)
    {
        // Check if animation is running, if so, update blending info and stop the coroutine.
        if (!IsAnimationRunning(_animatedIcon, out int _index)) return;

        // Disable renderer.
        animations[activeAnimations[_index].animatedIcon].animationRenderer.enabled = false;

        // Remove animation from active icons.
        activeAnimations.RemoveAt(_index);

        // Stop Coroutine if there are no active icons.
        if (activeAnimations.Count <= 0 && animationCoroutine != null)
        {
            // The null check is repeated inside StopAnimationsCoroutine, so it is only an early
            // guard here.
            StopAnimationsCoroutine();
        }
    }

    // Method that stops all of the running animations.
    public void StopAll()
    {
        // Stop coroutine.
        StopAnimationsCoroutine();

        // Disable all of the animation renderers.
        for (int i = 0; i < activeAnimations.Count; i++)
        {
            // Renderers are disabled before the list is cleared, because their lookup goes through
            // each entry's icon key.
            animations[activeAnimations[i].animatedIcon].animationRenderer.enabled = false;
        }

        // Clear active animations.
        activeAnimations.Clear();
    }

    // Method that stops the animation routine.
    private void StopAnimationsCoroutine()
    {
        if (animationCoroutine != null)
        {
            StopCoroutine(animationCoroutine);
            animationCoroutine = null;
        }
    }

    // Method that has a single frame update for all of the animations.
    private IEnumerator C_PlayAnimations()
    {
        while (true)
        {
            // Update all of the animations.
            for (int i = 0; i < activeAnimations.Count; i++)
            {
                // Iterates by index over the live list, so entries added by Play between frames
                // are picked up on the next pass.
                UpdateAnimation(activeAnimations[i]);
            }

            // Yielding null runs one update pass per rendered frame.
            yield return null;
        }
    }

    // Method that checks if animation is currently running and outs its index in a list.
    private bool IsAnimationRunning(AnimatedIcon _animatedIcon, out int _index)
    {
        _index = -1;

        // An icon missing from the dictionary is never reported as running, even if an entry for
        // it sits in the active list.
        if (animations.ContainsKey(_animatedIcon))
        {
            for (int i = 0; i < activeAnimations.Count; i++)
            {
                // Only the first match is returned, so if the same icon was played twice, each
                // Stop removes one entry.
                if (activeAnimations[i].animatedIcon.Equals(_animatedIcon))
                {
                    _index = i;
                    return true;
                }
            }
        }

        return false;
    }

    // Method that checks the validity of the animation.
    private bool IsValidAnimation(AnimatedIcon _animatedIcon)
    {
        // Check if animations contain required animations
        if (!animations.ContainsKey(_animatedIcon))
        {
            Debug.LogWarning($"[ANIMATION] {_animatedIcon} animation is not assigned.");
            return false;
        }

        // Check if animated icon contains animations
        if (animations[_animatedIcon].animationRenderer == null)
        {
            // A clip without a renderer is rejected because Stop and StopAll disable that renderer
            // unconditionally.
            Debug.LogWarning($"[ANIMATION] Animation Renderer on {_animatedIcon} is not assigned.");
            return false;
        }

        return true;
    }
}

public partial class PlayerAnimatedIcons
{
    // Method that shows one step of "_icon": its multipliers blend toward the ones Play was given,
    // its sprite follows the framerate, and its scale and rotation follow their curves.
    private void UpdateAnimation(AnimationIcon _icon)
    {
        AnimatedIconClip clip = animations[_icon.animatedIcon];
        SpriteRenderer renderer = clip.animationRenderer;
        renderer.enabled = true;

        float blend = Mathf.Clamp01(Time.deltaTime * 10f);
        _icon.speedMultiplier = Mathf.Lerp(_icon.speedMultiplier, _icon.blendSpeedMultiplier, blend);
        _icon.animationMultiplier = Mathf.Lerp(_icon.animationMultiplier, _icon.blendAnimationMultiplier, blend);

        float deltaTime = Time.deltaTime * _icon.speedMultiplier;
        _icon.timeIterator += deltaTime;
        _icon.timeFrameIterator += deltaTime;

        // One sprite lasts a share of frameStep, squished by the animation multiplier.
        int spriteCount = clip.sprites.Length;
        float spriteTime = spriteCount > 0 ? _icon.frameStep * _icon.animationMultiplier / spriteCount : 0f;
        if (spriteTime > 0f && _icon.timeFrameIterator >= spriteTime)
        {
            _icon.frame = (_icon.frame + (int)(_icon.timeFrameIterator / spriteTime)) % spriteCount;
            _icon.timeFrameIterator %= spriteTime;
        }
        renderer.sprite = spriteCount > 0 ? clip.sprites[_icon.frame % spriteCount] : emptyAnimationFrame;

        if (clip.useScaleAnim)
            renderer.transform.localScale = Vector3.one * (1f + clip.scaleAnimAmplitude * clip.scaleAnimCurve01.Evaluate(Mathf.Repeat(_icon.timeIterator * clip.scaleAnimSpeed, 1f)));
        if (clip.useRotationAnim)
            renderer.transform.localEulerAngles = new Vector3(0f, 0f, clip.rotationAnimDegreeAmplitude * clip.rotationAnimCurve01.Evaluate(Mathf.Repeat(_icon.timeIterator * clip.rotationAnimSpeed, 1f)));
    }
}
