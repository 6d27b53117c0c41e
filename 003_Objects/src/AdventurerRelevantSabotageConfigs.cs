/*
 * Carries one array of sabotage config ids and no behaviour.
 */
using UnityEngine;

public class AdventurerRelevantSabotageConfigs : RaldeTra
{
    public int[] sabotageConfigIds;
}
