namespace Host
{
    public static partial class StartSettings
    {
        /// <summary>The social actions' hotkeys work in the match.</summary>
        public static void Apply(SocialActions social)
        {
            social.EnabledSocialActions = true;
        }
    }
}
