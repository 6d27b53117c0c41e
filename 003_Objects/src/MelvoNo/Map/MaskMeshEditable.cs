/*
 * Turns a MaskMesh outline, stored in pixels with y pointing down, into world points placed around
 * this object's local position, using the main camera's view to find the pixel origin.
 */
using UnityEngine;

namespace MelvoNo.Map
{
    public class MaskMeshEditable : MonoBehaviour
    {
        #region Attributes

        [SerializeField] private MaskMesh maskMesh = null;
        [SerializeField] private float pixelPerUnits = 100f; // 2d art are 1unit = 100px. Scale factor

        #endregion Attributes

        #region Functions

        public System.Collections.Generic.List<Vector2> GetWorldPoints()
        {
            // Retrieve pivot
            Vector2 _originalPivot = new Vector2();
            Camera _camera = Camera.main;
            if (_camera != null)
            {
                // The pivot is the top-left corner of a view centred on worldPosition:
                // orthographicSize 5 with aspect 2 at (0,0) gives (-10,5). Without a main camera
                // it stays at zero.
                float _height = _camera.orthographicSize;
                float _width = _height * _camera.aspect;
                _originalPivot.x = maskMesh.worldPosition.x - _width;
                _originalPivot.y = maskMesh.worldPosition.y + _height;
            }

            // Rebuild pivot
            Vector2 _center = (Vector2)transform.localPosition - _originalPivot;

            // Rebuild mask
            System.Collections.Generic.List<Vector2> _worldPoints = new System.Collections.Generic.List<Vector2>();
            foreach (Vector2 _point in maskMesh.points)
            {
                // Each point is shifted by half a unit of pixels, y is flipped, then scaled to
                // units: at 100 pixels per unit, (100,0) ends up (0.5,0.5) from the centre.
                Vector2 _vector = _point - new Vector2(pixelPerUnits * 0.5f, pixelPerUnits * 0.5f);
                _vector.y *= -1f;
                _worldPoints.Add(_center + _vector / pixelPerUnits);
            }

            return _worldPoints;
        }

        #endregion Functions
    }
}
