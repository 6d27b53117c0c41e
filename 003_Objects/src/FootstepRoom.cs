/*
 * Serializable room name and footstep range that FootstepHandler searches by name.
 */
using UnityEngine;

[System.Serializable]
public class FootstepRoom
{
    public string roomName;
    public int minRangeInclusive;
    public int maxRangeExclusive;
}
