using System.Collections.Generic;
using UnityEngine;
using Utilities;

/// <summary>
/// The icons as an entity shows them: showing one hands back the emote controller that goes with
/// it, closing stops it, and hiding all keeps them running but out of sight.
/// </summary>
public partial class PlayerAnimatedIcons
{
    [SerializeField] private SerializableDictionary<AnimatedIcon, RuntimeAnimatorController> emoteControllers;

    public void ShowAnimatedIcon(AnimatedIcon _icon, out RuntimeAnimatorController _controller, Transform _parent,
        float _speedMultiplier = 1f, float _animationMultiplier = 1f)
    {
        _controller = null;
        emoteControllers?.TryGetValue(_icon, out _controller);

        if (_parent != null)
            transform.SetParent(_parent, false);

        if (!IsAnimationRunning(_icon, out _))
            Play(_icon, _speedMultiplier, _animationMultiplier);
    }

    public void HideAnimatedIcon(AnimatedIcon _icon) => Stop(_icon);

    public void CloseAnimatedIcon(AnimatedIcon _icon) => Stop(_icon);

    /// <summary>
    /// True when no icon is playing.
    /// </summary>
    public bool IsClosedAnimatedIcon() => activeAnimations.Count == 0;

    public void HideAllAnimatedIcons() => transform.localScale = Vector3.zero;

    public void UnHideAllAnimatedIcons() => transform.localScale = Vector3.one;

    /// <summary>
    /// Advances one icon by this frame's time: the sprite follows the clip's length (its frame
    /// step, scaled by the animation multiplier) at the speed multiplier, and the optional scale
    /// and rotation curves loop at their own speeds.
    /// </summary>
    private void UpdateAnimation(AnimationIcon _icon)
    {
        AnimatedIconClip clip = animations[_icon.animatedIcon];
        if (clip.sprites == null || clip.sprites.Length == 0 || clip.animationRenderer == null)
            return;

        _icon.timeIterator += Time.deltaTime * _icon.blendSpeedMultiplier;

        float duration = _icon.frameStep * _icon.blendAnimationMultiplier;
        _icon.timeFrameIterator = duration > 0f ? Mathf.Repeat(_icon.timeIterator, duration) / duration : 0f;
        _icon.frame = Mathf.Min(clip.sprites.Length - 1, (int)(_icon.timeFrameIterator * clip.sprites.Length));

        clip.animationRenderer.enabled = true;
        clip.animationRenderer.sprite = clip.sprites[_icon.frame] != null ? clip.sprites[_icon.frame] : emptyAnimationFrame;

        Transform target = clip.animationRenderer.transform;
        if (clip.useScaleAnim && clip.scaleAnimCurve01 != null)
            target.localScale = Vector3.one * (1f + clip.scaleAnimAmplitude * clip.scaleAnimCurve01.Evaluate(Mathf.Repeat(_icon.timeIterator * clip.scaleAnimSpeed, 1f)));
        if (clip.useRotationAnim && clip.rotationAnimCurve01 != null)
            target.localRotation = Quaternion.Euler(0f, 0f, clip.rotationAnimDegreeAmplitude * clip.rotationAnimCurve01.Evaluate(Mathf.Repeat(_icon.timeIterator * clip.rotationAnimSpeed, 1f)));
    }
}
