/*
 * Serializable array of Vector2Int grid positions where collectables spawn.
 */
using System;
using UnityEngine;

namespace SolnoNia;

[Serializable]
public struct CollectableSpawns
{
    public Vector2Int[] positions;
}
