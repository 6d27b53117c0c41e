/*
 * A scene object that links one NavMeshPoint to its generator, its collider and a debug view
 * setting.
 */
using UnityEngine;

using MelvoNo;

[ExecuteInEditMode]
[System.Serializable]
public class NavMeshPointGO : MonoBehaviour
{
    public NavMeshPoint navMeshPoint;
    public NavMeshGenerator master;
    public CircleCollider2D colliderNavPoint;
    public NavMeshGenerator.EDebugNavmeshView debug;
}
