/*
 * Supplies the settings panel's localized texts: each property builds a key from its group class's
 * name and its own name, such as Setting/STR_Title, and asks I2's LocalizationManager for that
 * term on every read, so the text follows the current language without caching.
 */
using I2.Loc;

namespace Handlers.SettingsHandler
{
    /// <summary>The settings panel's texts, translated (a term without a translation reads as its own name).</summary>
    public static class Get
    {
        /// <summary>
        /// Joins group and name with a slash, so renaming a class or property changes the key that
        /// is looked up.
        /// </summary>
        private static string Term(string group, string name) => LocalizationManager.GetTranslation($"{group}/{name}");

        public static class Setting
        {
            /// <summary>
            /// Fixes the group to the class name Setting, so T("X") looks up Setting/X.
            /// </summary>
            private static string T(string name) => Term(nameof(Setting), name);

            /// <summary>
            /// nameof keeps each key equal to its property name; renaming a property here requires
            /// renaming the matching term in the localization data.
            /// </summary>
            public static string STR_Title => T(nameof(STR_Title));
            public static string STR_Default => T(nameof(STR_Default));
            public static string STR_Recommended => T(nameof(STR_Recommended));
            public static string STR_AllCategories_Title => T(nameof(STR_AllCategories_Title));
            public static string STR_Category_Title => T(nameof(STR_Category_Title));
            public static string STR_RoleCategories => T(nameof(STR_RoleCategories));
            public static string STR_None_Banned => T(nameof(STR_None_Banned));
            public static string STR_DisableSpectators_Title => T(nameof(STR_DisableSpectators_Title));
            public static string STR_DisableSpectators_Can => T(nameof(STR_DisableSpectators_Can));
            public static string STR_DisableSpectators_CanNotChange => T(nameof(STR_DisableSpectators_CanNotChange));
            public static string STR_DraftTimer_Title => T(nameof(STR_DraftTimer_Title));
            public static string STR_DraftTimer_Can => T(nameof(STR_DraftTimer_Can));
            public static string STR_DraftTimer_CanNotChange => T(nameof(STR_DraftTimer_CanNotChange));
            public static string STR_OpeningStatements_Title => T(nameof(STR_OpeningStatements_Title));
            public static string STR_OpeningStatements_Can => T(nameof(STR_OpeningStatements_Can));
            public static string STR_OpeningStatements_CanNotChange => T(nameof(STR_OpeningStatements_CanNotChange));
            public static string STR_ProximityChat_Title => T(nameof(STR_ProximityChat_Title));
            public static string STR_ProximityChat_Can => T(nameof(STR_ProximityChat_Can));
            public static string STR_ProximityChat_CannotChange => T(nameof(STR_ProximityChat_CannotChange));
            /// <summary>
            /// Proximity chat alone also has Subscribed and Unsubscribed texts, besides its Can and
            /// cannot-change texts.
            /// </summary>
            public static string STR_ProximityChat_Subscribed => T(nameof(STR_ProximityChat_Subscribed));
            public static string STR_ProximityChat_Unsubscribed => T(nameof(STR_ProximityChat_Unsubscribed));
            public static string STR_RoleReveal_Title => T(nameof(STR_RoleReveal_Title));
            public static string STR_RoleReveal_Can => T(nameof(STR_RoleReveal_Can));
            public static string STR_RoleReveal_CanNotChange => T(nameof(STR_RoleReveal_CanNotChange));
        }

        public static class Tutorial
        {
            /// <summary>
            /// Calls Term directly with the group Tutorial, giving the key
            /// Tutorial/STR_CriticalMissionFail.
            /// </summary>
            public static string STR_CriticalMissionFail => Term(nameof(Tutorial), nameof(STR_CriticalMissionFail));
        }
    }
}
