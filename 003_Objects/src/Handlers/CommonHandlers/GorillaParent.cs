using System.Collections.Generic;
using UnityEngine;

namespace Handlers.CommonHandlers
{
    /// <summary>
    /// The turn-based controller's voice chat categories: which volume a player's voice follows.
    /// </summary>
    public static class TurnBased_Controller
    {
        public enum VoiceChatLoudnessCategory
        {
            Voice,
            Music,
            SFX
        }
    }

    /// <summary>A player's rig in the room: its voice follows a loudness category.</summary>
    public class VRRig : MonoBehaviour
    {
        public TurnBased_Controller.VoiceChatLoudnessCategory VoiceChatLoudnessCategory { get; private set; }

        public void SetVoiceChatLoudnessCategory(TurnBased_Controller.VoiceChatLoudnessCategory category) =>
            VoiceChatLoudnessCategory = category;
    }

    /// <summary>The parent of the players' rigs in the room.</summary>
    public class GorillaParent : MonoBehaviour
    {
        private static GorillaParent cached;

        public static GorillaParent instance =>
            cached != null ? cached : cached = FindObjectOfType<GorillaParent>() ?? new GameObject(nameof(GorillaParent)).AddComponent<GorillaParent>();

        /// <summary>The rigs under this parent.</summary>
        public List<VRRig> vrrigs => new List<VRRig>(GetComponentsInChildren<VRRig>(true));
    }

    /// <summary>Whether another full-screen interface is open over the settings.</summary>
    public class GorillaUICloseManager : Singleton<GorillaUICloseManager>
    {
        public bool IsOtherUIOpen() => ControllerManager.HasInstance && ControllerManager.Instance.IsUIOpen;
    }

    /// <summary>The local player's movement: the mobile movement type chosen.</summary>
    public class GTPlayer : Singleton<GTPlayer>
    {
        public int MovementType { get; private set; }

        public void UpdateMovementType(int movementType) => MovementType = movementType;
    }
}
