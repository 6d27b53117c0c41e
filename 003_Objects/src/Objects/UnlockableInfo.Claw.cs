using Assets.Scripts.Objects;

namespace Objects
{
    /// <summary>
    /// An unlockable as the claw machine's prize screens show it: its cosmetic kind (as the goose
    /// wears it), tier, variety, pictures, and whether the player has it.
    /// </summary>
    public partial class UnlockableInfo
    {
        public const string GOOSE = "goose";
        public const string TIERED_INHERIT = "tiered_inherit";
        public const string HAT = "hat";
        public const string SKIN = "skin";
        public const string BILL = "bill";
        public const string NECK_ACCESSORY = "neck_accessory";
        public const string BACK_ACCESSORY = "back_accessory";
        public const string BANNER = "banner";
        public const string NONE = "none";

        /// <summary>The cosmetic kinds a goose wears, in the order its slots are reset.</summary>
        public static readonly string[] UNLOCKABLE_TYPES = { HAT, SKIN, BILL, NECK_ACCESSORY, BACK_ACCESSORY, BANNER };

        public enum UnlockableStatus
        {
            LOCKED,
            UNLOCKED
        }

        public enum UnlockableSource
        {
            NONE,
            SHOP,
            SYSTEM
        }

        public UnlockableStatus status;

        public UnlockableSource source;

        /// <summary>The unlockable's unique id: its unique name.</summary>
        public string uniqueId => uniqueName;

        /// <summary>The id of its data (sprite or material).</summary>
        public string dataId;

        /// <summary>The tier's name (e.g. "rare", or "reward" for an event's), its tier, and the quality number it is drawn at.</summary>
        public string tier = string.Empty;

        public EUnlockableTier tierEnum = EUnlockableTier.Common;

        public int quality => (int)tierEnum;

        /// <summary>The variety of a goose skin.</summary>
        public int variety;

        /// <summary>The name of the texture a cosmetic is drawn with, for those drawn by material.</summary>
        public string materialTexture;

        /// <summary>The loc key of the unlockable's name.</summary>
        public string loc => string.IsNullOrEmpty(displayName) ? uniqueName : displayName;

        public override string ToString() => uniqueName ?? id;
    }
}
