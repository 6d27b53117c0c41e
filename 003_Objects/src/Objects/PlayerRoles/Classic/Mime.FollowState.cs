using Handlers.GameHandlers.PlayerHandlers;
using Managers;

namespace Objects.PlayerRoles.Classic
{
    /// <summary>
    /// Where a mime is in its mimicry: following nobody, going to the marked player, or mimicking it.
    /// </summary>
    public enum EFollowState
    {
        None,
        FollowingToMimic,
        Mimicing
    }

    public partial class Mime
    {
        /// <summary>The player the mime marked (the one it mimics).</summary>
        private PlayableEntity MimicSource => PlayerManager.Instance.MimeMarkedTarget;

        private EFollowState FollowState =>
            MimicSource == null ? EFollowState.None
            : PlayerManager.Instance.MimeActive ? EFollowState.Mimicing
            : EFollowState.FollowingToMimic;
    }
}
