/*
 * Lists the image name of each player colour's role animation as a compile-time constant whose
 * value equals its own name. Every name is the colour followed by RoleAnimation, so Red gives
 * RedRoleAnimation, and images keyed by these strings must use the same spelling.
 */
namespace Managers
{
    /// <summary>
    /// The names of the images the translation controller gives (per language): the role
    /// animation of each player colour.
    /// </summary>
    public static class ImageNames
    {
        /// <summary>
        /// The order of these constants has no effect, since each one is used by name rather than
        /// by position.
        /// </summary>
        public const string RedRoleAnimation = "RedRoleAnimation";
        public const string BlueRoleAnimation = "BlueRoleAnimation";
        public const string GreenRoleAnimation = "GreenRoleAnimation";
        public const string PinkRoleAnimation = "PinkRoleAnimation";
        public const string OrangeRoleAnimation = "OrangeRoleAnimation";
        public const string YellowRoleAnimation = "YellowRoleAnimation";
        public const string BlackRoleAnimation = "BlackRoleAnimation";
        public const string WhiteRoleAnimation = "WhiteRoleAnimation";
        public const string PurpleRoleAnimation = "PurpleRoleAnimation";
        public const string BrownRoleAnimation = "BrownRoleAnimation";
        public const string CyanRoleAnimation = "CyanRoleAnimation";
        public const string LimeRoleAnimation = "LimeRoleAnimation";
        public const string MaroonRoleAnimation = "MaroonRoleAnimation";
        public const string RoseRoleAnimation = "RoseRoleAnimation";
        public const string BannaRoleAnimation = "BannaRoleAnimation";
        public const string GrayRoleAnimation = "GrayRoleAnimation";
        public const string TanRoleAnimation = "TanRoleAnimation";
        public const string CoralRoleAnimation = "CoralRoleAnimation";
    }
}
