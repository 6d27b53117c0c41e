using System.Linq;

namespace Handlers.GameHandlers.PlayerHandlers
{
    public partial class EntityManager
    {
        /// <summary>The playable entity whose photon view has the id; null when none has.</summary>
        public PlayableEntity GetPlayerByViewId(int viewId) =>
            PlayableEntity.PlayableEntities.Values.FirstOrDefault(entity => entity != null && entity.PhotonView != null && entity.PhotonView.ViewID == viewId);
    }
}
