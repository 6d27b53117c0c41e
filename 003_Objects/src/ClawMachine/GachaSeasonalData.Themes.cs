using System;
using UnityEngine;

namespace ClawMachine
{
    public partial class GachaSeasonalData
    {
        /// <summary>The sprites of one season's machine.</summary>
        [Serializable]
        public class ThemedSprites
        {
            public Sprite gachaMachineOutline;
            public Sprite gachaBackground;
            public Sprite gachaGear;
            public Sprite gachaPrizeMask;
            public Sprite gachaPrizeTicket;
            public Sprite gachaArm;
        }

        /// <summary>The machines' sprites, one set a season.</summary>
        public ThemedSprites[] themedSprites = new ThemedSprites[0];
    }
}
