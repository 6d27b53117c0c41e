namespace Objects
{
    public partial class SandboxInfo
    {
        public SandboxInfo()
        {
        }

        /// <summary>A sandbox starting as the role (the default role when null), with the base roles' names.</summary>
        public SandboxInfo(RoleType? startingRole, string baseGooseTranslatedName, string baseDuckTranslatedName, string baseDodoTranslatedName)
        {
            this.startingRole = startingRole ?? default;
            this.baseGooseTranslatedName = baseGooseTranslatedName;
            this.baseDuckTranslatedName = baseDuckTranslatedName;
            this.baseDodoTranslatedName = baseDodoTranslatedName;
        }
    }
}
