using UnityEngine;
using UnityEngine.UI;

public partial class ClawMachinePanelHandler
{
    public partial class ClawMachinePrizeAnimation
    {
        /// <summary>The image the prize animation plays in, its poof picture, and the reveal's VFX and card colours.</summary>
        public Image AnimationSprite;
        public Sprite PrizeAnimation;
        public Color VFXColorObject;
        public Color CardColorObject;

        /// <summary>The object the animation plays on, and its animator.</summary>
        public GameObject gameObject;
        public Animator animator;
    }
}
