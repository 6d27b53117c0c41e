using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Managers.GameManagers.Maps.Carnival
{
    /// <summary>
    /// Spawns the carnival's litter in waves: the places litter may appear, the litter prefabs, and
    /// the litter of the waves under way with the place each took (both lists in step by index).
    /// </summary>
    public class LitterWaveGenerator : MonoBehaviour
    {
        public Transform[] litterGenerationPositions = new Transform[0];
        public GameObject[] litterPrefabs = new GameObject[0];

        public readonly List<GameObject> pendingLitterWaves = new List<GameObject>();
        public readonly List<int> pendingGenerationPositionI = new List<int>();
    }
}
