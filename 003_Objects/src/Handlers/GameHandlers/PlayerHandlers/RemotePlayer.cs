using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// Another player's controller as this client sees it, with the chameleon's state: its
    /// disguise, its mimic, the sprites it is drawn with, and the health and place the server sent.
    /// </summary>
    public class RemotePlayer : PlayerController
    {
        /// <summary>The sprites a body is drawn with (0 hat, 1 clothes, 2 skin).</summary>
        [System.Serializable]
        public class SpriteSet
        {
            public Sprite[] DefaultSprites = new Sprite[3];

            public Sprite[] CurrentSprites { get; private set; }

            /// <summary>Draws with the sprites given (with the default ones when null).</summary>
            public void SetSprites(Sprite[] sprites) => CurrentSprites = sprites ?? DefaultSprites;
        }

        /// <summary>Whether the player is a chameleon (can disguise as another bird).</summary>
        public bool IsChameleon;

        public bool IsMimic;
        public bool HasMimic;
        public bool IsDisguised;

        /// <summary>What the chameleon is disguised as ("Chicken" or "Chickadee").</summary>
        public string DisguiseName = "";

        public SpriteSet SpriteHandler = new SpriteSet();
        public SpriteSet GhostSpriteHandler = new SpriteSet();

        public int serverHP;
        public int serverMaxHP;
        public int actualHealth;
        public int actualMaxHealth;

        /// <summary>The player's number in the room.</summary>
        public new byte PlayerId => (byte)ActorNumber;

        public bool IsDisguisedAsChicken() => IsDisguised && DisguiseName == "Chicken";

        public bool IsDisguisedAsChickadee() => IsDisguised && DisguiseName == "Chickadee";

        /// <summary>Where the server last placed the player (its room).</summary>
        public string GetServerLocation() => RoomName;

        public int GetServerHP() => serverHP;

        public int GetServerMaxHP() => serverMaxHP;

        public int GetActualHealth() => actualHealth;

        public int GetActualMaxHealth() => actualMaxHealth;
    }
}
