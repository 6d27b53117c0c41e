using System.Collections.Generic;

namespace Handlers.SettingsHandler
{
    /// <summary>
    /// A role's description as the role box shows it: pictures (Resources paths), texts, rarity,
    /// faction and its chance to be given.
    /// </summary>
    public class RoleConfigMapping
    {
        public RoleType Role;
        public string RoleName = "";
        public string LongDescription = "";
        public string Icon = "";
        public string IconFrame = "";
        public string Frame2Icon = "";
        public string Rarity = "";
        public string Faction = "";
        public List<string> RoleScreenshots = new List<string>();
        public float ChangeChance;
    }
}
