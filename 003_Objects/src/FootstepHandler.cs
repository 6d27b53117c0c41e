/*
 * Looks up a footstep range per room as a two-element [min inclusive, max exclusive] array through
 * a static Instance set in Awake.
 */
using UnityEngine;

public class FootstepHandler : MonoBehaviour
{
    public static FootstepHandler Instance;

    [SerializeField] FootstepRoom[] rooms;
    readonly int[] DEFAULT_FOOTSTEP_RANGE = new int[2] { 1, 2};

    private void Awake()
    {
        Instance = this;
    }

    public int[] GetRange(string roomName)
    {
        foreach(FootstepRoom room in rooms)
        {
            // The first room with a matching name wins.
            if(room.roomName == roomName)
            {
                int[] range = new int[2] { room.minRangeInclusive, room.maxRangeExclusive};
                return range;
            }
        }
        // Unknown room names get {1, 2}. This is the shared field itself, not a copy, so a change
        // made by a caller would affect later lookups.
        return DEFAULT_FOOTSTEP_RANGE;
    }
}
