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
}
