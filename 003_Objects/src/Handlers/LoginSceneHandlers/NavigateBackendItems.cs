using UnityEngine.SceneManagement;

namespace Handlers.LoginSceneHandlers
{
    /// <summary>The scenes the account flow leads to.</summary>
    public static class NavigateBackendItems
    {
        public const string ProfileMakingScene = "ProfileMaking";

        /// <summary>A new user picks a nickname and avatar in the profile-making scene.</summary>
        public static void SwitchToProfileMakingScene() => SceneManager.LoadScene(ProfileMakingScene);
    }
}
