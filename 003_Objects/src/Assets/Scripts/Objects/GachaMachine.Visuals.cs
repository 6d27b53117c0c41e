using System;
using UnityEngine;

namespace Assets.Scripts.Objects
{
    /// <summary>The machine in the mall: its renderers and parts, whose sprites follow the season, and its first play's price.</summary>
    public partial class GachaMachine
    {
        /// <summary>A moving part of the machine and the sprites it is drawn with.</summary>
        [Serializable]
        public class MachinePart
        {
            public Sprite spriteRenderer;
            public Sprite cutoutSpriteRenderer;
        }

        public SpriteRenderer outlineSpriteRenderer;
        public SpriteRenderer backgroundSpriteRenderer;
        public MachinePart gachaGear = new MachinePart();
        public MachinePart gachaPrize = new MachinePart();
        public MachinePart gachaArm = new MachinePart();

        /// <summary>The price of the first play on the machine (0: the first play is a demo).</summary>
        public int PriceFirstPlay;
    }

    public partial class GachaPrize
    {
        /// <summary>The prize's place among the machine's prizes.</summary>
        public int prizeIndex;
    }
}
