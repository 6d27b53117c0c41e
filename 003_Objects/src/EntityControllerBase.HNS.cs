using Photon.Pun;
using UnityEngine;

public abstract partial class EntityControllerBase
{
    public Transform tf => transform;

    /// <summary>The entity's network id (its view's; 0 without one).</summary>
    public int PlayerNetworkId
    {
        get
        {
            var view = GetComponent<PhotonView>();
            return view != null ? view.ViewID : 0;
        }
    }

    /// <summary>The map the entity is on.</summary>
    public Managers.GameManagers.MapController MapController => Managers.GameManagers.MapController.Current;
}
