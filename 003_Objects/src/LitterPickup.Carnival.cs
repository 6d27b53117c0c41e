using System.Linq;
using ExitGames.Client.Photon;
using Photon.Pun;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;

/// <summary>
/// The carnival's litter: where it lies and which prefab it is, whether it is still there for
/// everyone (a room property by its place, so clients that spawn it later hide it too), and its
/// look.
/// </summary>
public partial class LitterPickup
{
    private const string ACTIVE_PROPERTY_PREFIX = "LitterActive_";

    /// <summary>Records where the litter lies and which prefab it was made from.</summary>
    public void SetupLocation(int litterPositionIndex, int litterPrefabIndex)
    {
        Init(litterPositionIndex);
        itemIndex = litterPrefabIndex;
    }

    /// <summary>Hides the litter when the litter of its place is no longer there for the room.</summary>
    public void CheckForDisable()
    {
        if (PhotonNetwork.CurrentRoom != null
            && PhotonNetwork.CurrentRoom.CustomProperties[ACTIVE_PROPERTY_PREFIX + positionIndex] is bool active
            && !active)
            ToggleVisual(false);
    }

    /// <summary>Shows or hides the litter (its renderers and colliders).</summary>
    public void ToggleVisual(bool visible)
    {
        foreach (Renderer litterRenderer in GetComponentsInChildren<Renderer>(true))
            litterRenderer.enabled = visible;
        foreach (Collider2D litterCollider in GetComponentsInChildren<Collider2D>(true))
            litterCollider.enabled = visible;
    }

    /// <summary>Sets, for the whole room, whether the litter of this place is still there.</summary>
    public void SetNetworkedActiveStatus(bool active)
    {
        if (PhotonNetwork.CurrentRoom != null)
            PhotonNetwork.CurrentRoom.SetCustomProperties(new Hashtable { { ACTIVE_PROPERTY_PREFIX + positionIndex, active } });
    }

    /// <summary>Whether a task panel of the litter is open (a player is picking it up).</summary>
    public bool HasIO() => GetComponentsInChildren<TaskPanel>().Any(panel => panel.isActiveAndEnabled);

    /// <summary>Takes the litter out of the scene.</summary>
    public void Destroy() => Destroy(gameObject);
}
