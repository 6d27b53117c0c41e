/*
 * Describes one mask outline as an id, a world position, a list of 2D points and an exported asset
 * name, serialized with its owner. Both constructors give each instance its own points list, and
 * Square builds a preset outline.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MelvoNo.Map
{
    [System.Serializable]
    public class MaskMesh
    {
        #region Attributes

        [ReadOnly] public int uniqueID;
        public Vector2 worldPosition;
        public List<Vector2> points;
        [ReadOnly] public string exportedAsset;

        #endregion Attributes

        #region Constructors

        public MaskMesh(int _uniqueID, Vector2 _worldPosition, List<Vector2> _points)
        {
            uniqueID = _uniqueID;
            worldPosition = _worldPosition;
            // Copies the list, so the caller's later edits don't reach this mask; null becomes an
            // empty list.
            points = _points != null ? new List<Vector2>(_points) : new List<Vector2>();
        }

        public MaskMesh(MaskMesh _copy)
        {
            uniqueID = _copy.uniqueID;
            worldPosition = _copy.worldPosition;
            points = _copy.points != null ? new List<Vector2>(_copy.points) : new List<Vector2>();
            exportedAsset = _copy.exportedAsset;
        }

        #endregion Constructors

        #region Functions

        public static MaskMesh Square(int _uniqueID, Vector2 _worldPosition)
        {
            // With MaskMeshEditable's default of 100 pixels per unit, these corners map to a 1x1
            // unit square centred on its pivot.
            List<Vector2> _points = new List<Vector2>()
            {
                new Vector2(0f, 0f),
                new Vector2(100f, 0f),
                new Vector2(100f, 100f),
                new Vector2(0f, 100f)
            };

            return new MaskMesh(_uniqueID, _worldPosition, _points);
        }

        #endregion Functions
    }
}
