using System.Collections.Generic;
using UnityEngine;

namespace MelvoNo.ColliderExtensions
{
    public class PolygonColliderOptimizer : MonoBehaviour
    {
        #region Attributes

        [SerializeField] private double tolerance = 0.05;
        private PolygonCollider2D localCollider = null;
        private List<List<Vector2>> originalPaths = new List<List<Vector2>>();

        #endregion Attributes

        #region Functions

        void OnValidate()
        {
            localCollider = GetComponent<PolygonCollider2D>();

            if (localCollider != null)
            {
                if (localCollider.pathCount > 0)
                {
#if UNITY_EDITOR
                    UnityEditor.Undo.RecordObject(localCollider, "PolygonOptimizer");
#endif
                    // Restore original
                    if (originalPaths != null && originalPaths.Count > 0)
                    {
                        localCollider.pathCount = originalPaths.Count;
                        for (int i = 0; i < originalPaths.Count; ++i)
                        {
                            localCollider.SetPath(i, originalPaths[i].ToArray());
                        }
                    }

                    originalPaths = new List<List<Vector2>>();
                    List<Vector2> _newPoints = new List<Vector2>();

                    localCollider.pathCount = localCollider.pathCount;
                    for (int i = 0; i < localCollider.pathCount; i++)
                    {
                        localCollider.SetPath(i, localCollider.GetPath(i));
                        _newPoints = new List<Vector2>(localCollider.GetPath(i));
                        originalPaths.Add(new List<Vector2>(_newPoints));
                        if (_newPoints.Count > 0) _newPoints.Add(_newPoints[0]);

                        // In order to simplify, we reduce point indexs to keep
                        localCollider.SetPath(i, Collider2DOptimizeExtension.DouglasPeuckerReduction(_newPoints, tolerance).ToArray());
                    }
                }
            }
        }

        #endregion Functions
    }
}
