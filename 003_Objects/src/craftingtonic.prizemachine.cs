public static partial class craftingtonic
{
    /// <summary>The prize machine's kinds of prize and of gift.</summary>
    public static class prizemachine
    {
        /// <summary>The prize kinds, by prize type number (as the reward animations are named).</summary>
        public static readonly string[] PRIZE_TYPES_VALUES = { "currency", "card", "jack", "waldo" };

        public const string CARD_GIFT_TYPE = "card";

        public const string REWARD_BOX_GIFT_TYPE = "reward_box";
    }
}
