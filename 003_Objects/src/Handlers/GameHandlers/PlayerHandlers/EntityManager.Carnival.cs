using System.Collections.Generic;
using System.Linq;
using Photon.Pun;

namespace Handlers.GameHandlers.PlayerHandlers
{
    public partial class EntityManager
    {
        /// <summary>The entities of the views, in the views' order (views of no entity are skipped).</summary>
        public List<PlayableEntity> GetPlayableEntities(PhotonView[] views) =>
            views.Select(view => view != null ? GetPlayerByViewId(view.ViewID) : null).Where(entity => entity != null).ToList();

        /// <summary>The entity whose view has the id; null when none has.</summary>
        public PlayableEntity GetPlayableEntity(int viewId) => GetPlayerByViewId(viewId);

        /// <summary>The entity whose object has the name; null when none has.</summary>
        public PlayableEntity GetPlayableEntity(string objectName) =>
            PlayableEntity.PlayableEntities.Values.FirstOrDefault(entity => entity != null && entity.gameObject.name == objectName);
    }
}
