/*
 * Serializable partial class holding a starting role and the translated base names for goose, duck
 * and dodo.
 */
using System;

namespace Objects
{
    [Serializable]
    public partial class SandboxInfo
    {
        public RoleType startingRole;
        public string baseGooseTranslatedName;
        public string baseDuckTranslatedName;
        public string baseDodoTranslatedName;
    }
}
