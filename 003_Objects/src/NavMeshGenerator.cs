/*
 * Declares a navigation mesh generator that also runs in the editor. It holds the colliders to use
 * or ignore, maps of points keyed by int, generation progress state, and enums for debug views and
 * point layouts.
 */
using System.Collections.Generic;
using UnityEngine;

using MelvoNo;

[ExecuteInEditMode]
public class NavMeshGenerator : MonoBehaviour
{
    public const string CST_NAVMESHES_FILE_NAME = "navmeshes";

    [Tooltip("If you need to ignore specific colliders")]
    public Collider2D[] _ignoredColliders;
    
    [Tooltip("If you need to use specific colliders")]
    public Collider2D[] _selectedColliders;

    /// <summary>
    /// NonSerialized keeps these point maps, the path and the progress fields out of Unity's saved
    /// data, so they start empty after a reload.
    /// </summary>
    [System.NonSerialized]
    public Dictionary<int, NavMeshPointGO> NavPointsGO;
    [System.NonSerialized]
    public Dictionary<int, NavMeshPoint> NavPoints;

    [System.NonSerialized]
    public bool IsGenerating;
    [System.NonSerialized]
    public int PointsCount;
    [System.NonSerialized]
    public List<NavMeshPoint> path;
    [System.NonSerialized]
    public float Progress;

    public enum EDebugNavmeshView
    {
        None,
        Points,
        Paths
    }

    public enum EGenerationMethod
    {
        Square,
        Star,
        Cross,
    }
}
