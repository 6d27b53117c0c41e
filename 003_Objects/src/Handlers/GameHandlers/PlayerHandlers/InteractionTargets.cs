using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    // The things of the map a player's button can target (TargetUpdater.GetCollisionComponent/IsTargetValid):
    // each is found by its component on the collider's object.

    public class Door : MonoBehaviour { }

    public class Locker : MonoBehaviour { }

    public class LockerGoalkeeper : MonoBehaviour { }

    public class Prop : MonoBehaviour { }

    public partial class GlobalGameTask : MonoBehaviour { }
}
