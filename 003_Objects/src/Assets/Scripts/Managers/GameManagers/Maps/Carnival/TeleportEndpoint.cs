using UnityEngine;

namespace Assets.Scripts.Managers.GameManagers.Maps.Carnival
{
    /// <summary>A place the wheel's teleport sends players to, and the effect it shows there, if it has one of its own.</summary>
    public class TeleportEndpoint : MonoBehaviour
    {
        public bool hasTeleportEffect;
        public GameObject teleportEffectGameObject;
    }
}
