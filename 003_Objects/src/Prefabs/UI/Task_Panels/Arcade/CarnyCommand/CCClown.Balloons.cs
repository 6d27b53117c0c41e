using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Prefabs.UI.Task_Panels.Arcade.CarnyCommand
{
    /// <summary>
    /// The clown as the game drives it: called onto the board, its balloons counted and shown,
    /// popped and hurt by the cannon, reset for a new round.
    /// </summary>
    public partial class CCClown
    {
        [SerializeField] private CCBalloonCluster.BalloonColours balloonColor = CCBalloonCluster.BalloonColours.Green;
        [SerializeField] private Image balloonImage;

        /// <summary>Whether the clown is on the board and can be targeted.</summary>
        public bool IsActive { get; set; }

        /// <summary>Balloons the clown still holds.</summary>
        public byte CurrentBalloonCount { get; set; }

        public CCBalloonCluster.BalloonColours BalloonColor => balloonColor;

        public Vector3 Position => body.rectTransform.localPosition;

        public byte ClownID => index;

        /// <summary>The cart position the clown comes down over.</summary>
        public CartPositions TargetedCartPosition => cartPosition;

        public Clown_IO.ClownState CurrentClownState
        {
            get
            {
                if (!IsActive && clownState == ClownState.Floating) return Clown_IO.ClownState.Idle;
                switch (clownState)
                {
                    case ClownState.Floating: return Clown_IO.ClownState.Moving;
                    case ClownState.Landed: return Clown_IO.ClownState.InCart;
                    default: return Clown_IO.ClownState.Downed;
                }
            }
        }

        /// <summary>Brings the clown onto the board with its full balloons.</summary>
        public void Call()
        {
            gameObject.SetActive(true);
            ResetClown();
            IsActive = true;
            onClownEvent?.Invoke(ClownEvents.ClownStartedMoving, index);
        }

        /// <summary>A new round: back at the top, floating, with all its balloons.</summary>
        public void ResetClown()
        {
            OnReset();
            CurrentBalloonCount = (byte)(numberOfGreenBalloons + numberOfPinkBalloons);
            SetBalloonSprite();
        }

        /// <summary>Shows the balloons the clown still holds; none hides the image.</summary>
        public void SetBalloonSprite()
        {
            if (balloonImage == null) return;
            int count = master.GetBalloonFullSpriteCount(balloonColor);
            balloonImage.enabled = CurrentBalloonCount > 0 && count > 0;
            if (balloonImage.enabled)
                balloonImage.sprite = master.GetBalloonFullSprite(balloonColor, (byte)Mathf.Min(CurrentBalloonCount - 1, count - 1));
        }

        /// <summary>A balloon was shot off the clown.</summary>
        public void Pop() => onClownEvent?.Invoke(ClownEvents.ClownPopped, index);

        /// <summary>The cannon hit the clown: it shakes while it falls, then is down.</summary>
        public void Hurt()
        {
            clownState = ClownState.Hit;
            currentHitAnimationState = 1F;
        }

        /// <summary>The sprites named, loaded from the game's resources (a colour has its own folder).</summary>
        public static Sprite[] GetBalloonSprites(string[] names, CCBalloonCluster.BalloonColours colour) =>
            names.Select(name => Resources.Load<Sprite>("CarnyCommand/" + colour + "/" + name)).ToArray();

        public static Sprite[] GetBalloonSprites(string[] names) =>
            names.Select(name => Resources.Load<Sprite>("CarnyCommand/" + name)).ToArray();
    }

    /// <summary>Calling clowns onto the board, and the states a clown goes through.</summary>
    public static class Clown_IO
    {
        public enum ClownState
        {
            Idle,
            Moving,
            InCart,
            Downed
        }

        public static void CallClown(CCClown clown) => clown.Call();
    }
}
