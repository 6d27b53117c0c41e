/*
 * Builds a tinted mesh and an outlining soft-edge line from the first path of the object's
 * PolygonCollider2D. SetUp has to run first, because it caches the MeshRenderer, collider,
 * MeshFilter mesh and child LineRenderer that CreateMesh and its helpers then read directly.
 * CreateMesh closes the collider path into a vertex loop and hands it to Triangulation, which
 * writes the MeshFilter's mesh. It also passes a z-shifted copy of the loop to CreateSoftEdge,
 * which pushes the points outward and loads them into the LineRenderer. ExecuteInEditMode lets
 * this run in the editor as well.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LightsAndShadowsHandler : MonoBehaviour
{
    /// <summary>
    /// These four references are cached by SetUp and stay null until it runs.
    /// </summary>
    private MeshRenderer meshRenderer;
    private PolygonCollider2D polyCollider;
    private Mesh meshToFill;
    private LineRenderer softEdge;

    [Tooltip("Select a fill color for the mesh.")]
    public Color meshColor;

    /// <summary>
    /// Takes the renderer, collider, mesh and soft-edge line of this object, then builds the mesh.
    /// </summary>
    public void SetUp()
    {
        meshRenderer = GetComponent<MeshRenderer>();
        polyCollider = GetComponent<PolygonCollider2D>();
        // Reading MeshFilter.mesh gives this object its own mesh instance, so rebuilding it does
        // not touch other objects that use the same mesh asset.
        meshToFill = GetComponent<MeshFilter>().mesh;
        softEdge = GetComponentInChildren<LineRenderer>();
        CreateMesh();
    }

    public void CreateMesh()
    {
        #region NEW METHOD
        // Only path 0 is read, so any further paths of the collider play no part.
        Vector2[] _edgePointsArr2d = polyCollider.GetPath(0);

        if (_edgePointsArr2d == null) return;

        Vector3[] _edgePointsArr3d = new Vector3[_edgePointsArr2d.Length];
        for (int i = 0; i < _edgePointsArr3d.Length; i++)
        {
            Vector2 one = _edgePointsArr2d[i];
            // The z of -1 set here does not survive: each vertex z is written as 0 below.
            Vector3 _p3d = new Vector3(one.x, one.y, -1f);
            _edgePointsArr3d[i] = _p3d;
        }

        Vector3[] _offsetE2D;
        Vector3[] _verticesE2D;
        if (_edgePointsArr3d.Length > 0)
        {
            _offsetE2D = _edgePointsArr3d;
            // One extra slot closes the loop, so a 4-point path becomes 5 vertices with the last
            // one equal to the first.
            _verticesE2D = new Vector3[_offsetE2D.Length + 1];
            int _vertextsNumber = _verticesE2D.Length;

            for (int i = 0; i < _vertextsNumber; i++)
            {
                if (i < _vertextsNumber - 1)
                {
                    _verticesE2D[i].x = _offsetE2D[i].x;
                    _verticesE2D[i].y = _offsetE2D[i].y;
                    _verticesE2D[i].z = 0f;
                }
                else
                {
                    _verticesE2D[_vertextsNumber - 1].x = _offsetE2D[0].x;
                    _verticesE2D[_vertextsNumber - 1].y = _offsetE2D[0].y;
                    _verticesE2D[_vertextsNumber - 1].z = 0f;
                }
            }
        }
        else
        {
            // An empty path still yields one placeholder vertex at (1, 1, 0).
            _verticesE2D = new Vector3[1];
            _verticesE2D[0].x = 1f;
            _verticesE2D[0].y = 1f;
        }

        int _numberOfPoints = 0;
        // Loops of up to two vertices are triangulated right away using their own length. Larger
        // loops use (count - 2) * 3 index slots, so 5 vertices give 9.
        if (_verticesE2D.Length <= 2)
        {
            _numberOfPoints = _verticesE2D.Length;
            Triangulation(_verticesE2D, _numberOfPoints);
        }
        else
        {
            _numberOfPoints = (_verticesE2D.Length - 2) * 3;
        }

        Vector3[] _verticesForEdgeE2D = new Vector3[_verticesE2D.Length];
        System.Array.Copy(_verticesE2D, _verticesForEdgeE2D, _verticesE2D.Length);
        if (_verticesForEdgeE2D.Length > 0)
        {
            //Set the z coordinate of the edge points  
            int _inLenth = _verticesForEdgeE2D.Length;
            // The two passes leave every edge point at z = -2: the first sets it to -1 and the
            // second lowers it by 1.
            for (int _index = 0; _index < _inLenth; _index++)
            {
                _verticesForEdgeE2D[_index].z = -1f;
            }

            for (int _inIndex = 0; _inIndex < _verticesForEdgeE2D.Length; _inIndex++)
            {
                _verticesForEdgeE2D[_inIndex].z = _verticesForEdgeE2D[_inIndex].z - 1f;
            }
        }

        // This call runs for every loop size, so a loop of two vertices or fewer is triangulated a
        // second time here.
        Triangulation(_verticesE2D, _numberOfPoints);
        #endregion

        CreateSoftEdge(_verticesForEdgeE2D);
    }

    private void CreateSoftEdge(Vector3[] edgePoints)
    {
        //Offset an outer copy of edge points for creating the soft edge.  
        Vector3[] _lineEdgePoints2d = new Vector3[edgePoints.Length];
        // The offset works on a copy, so the caller's array keeps its points.
        System.Array.Copy(edgePoints, _lineEdgePoints2d, edgePoints.Length);
        // Mode 0 moves each point 0.06 units straight away from the average of all the points.
        OffsetShape(ref _lineEdgePoints2d, 0.06f, 0);
        softEdge.positionCount = _lineEdgePoints2d.Length;
        // The line takes its tint from the renderer's shared material color, not from meshColor.
        Color _meshColor = meshRenderer.sharedMaterial.color;
        softEdge.material.SetColor("_Color", _meshColor);
        softEdge.startWidth = 2f;
        softEdge.endWidth = 2f;
        softEdge.loop = true;
        // Local space keeps the outline attached to this transform as it moves.
        softEdge.useWorldSpace = false;
        softEdge.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        softEdge.receiveShadows = false;
        softEdge.alignment = LineAlignment.TransformZ;
        int _nLoops = _lineEdgePoints2d.Length;
        softEdge.SetPositions(_lineEdgePoints2d);
        for (int i = 0; i < _nLoops; i++)
        {
            softEdge.SetPosition(i, _lineEdgePoints2d[i]);
        }
        softEdge.positionCount = _nLoops;
    }

    /// <summary>
    /// First fills _indicesMap with two triangles per step that pair the front and back of the
    /// loop. Then, when a mesh is present, it clears the mesh and replaces it with a 6-by-6 quad at
    /// z -1, centred on the main camera's x and y. The quad has normals along +z, full 0 to 1 UVs,
    /// and meshColor at 0.25 alpha.
    /// </summary>
    private void Triangulation(Vector3[] vertices, int numberOfPoints)
    {
        int[] _indicesMap = new int[numberOfPoints];
        Vector3[] _tempVertices = new Vector3[vertices.Length];
        System.Array.Copy(vertices, _tempVertices, vertices.Length);
        int lenth = (_tempVertices.Length - 2) * 3;
        // Each step i writes triangles (i, n-2-i, n-1-i) and (i, n-1-i, i+1). With 5 vertices
        // there are 9 slots and one step, which writes 0,3,4 and 0,4,1 and leaves the last three
        // slots at 0.
        for (int i = 0; i < lenth / 6; i++)
        {
            _indicesMap[(i * 6)] = (i * 6) / 6;
            _indicesMap[(i * 6) + 1] = _tempVertices.Length - 2 - ((i * 6) / 6);
            _indicesMap[(i * 6) + 2] = _tempVertices.Length - 1 - ((i * 6) / 6);
            _indicesMap[(i * 6) + 3] = (i * 6) / 6;
            _indicesMap[(i * 6) + 4] = _tempVertices.Length - 1 - ((i * 6) / 6);
            _indicesMap[(i * 6) + 5] = ((i * 6) / 6) + 1;
        }
        if (meshToFill)
        {
            meshToFill.vertices = vertices;
            meshToFill.triangles = _indicesMap;
            // Camera.main must exist. The quad spans 3 units on either side of the camera's x and
            // y, so a camera at (10, 4) gives corners (7, 1) and (13, 7).
            Vector3 _cameraPos = Camera.main.transform.position;
            Vector3 _bottomLeft = _cameraPos;
            _bottomLeft.x -= 3f;
            _bottomLeft.y -= 3f;
            _bottomLeft.z = -1f;
            Vector3 _topRight = _cameraPos;
            _topRight.x += 3f;
            _topRight.y += 3f;
            _topRight.z = -1f;
            Vector3[] _wuv = new Vector3[4]
            {
            _bottomLeft,//0
            new Vector3(_bottomLeft.x, _topRight.y, -1f),
            new Vector3(_topRight.x, _bottomLeft.y, -1f),
            _topRight //3
            };
            // Clearing first drops the earlier triangle indices, so they are not checked against
            // the new four-vertex array.
            meshToFill.Clear();
            meshToFill.vertices = _wuv;
            Vector3[] _normals = new Vector3[4]
            {
            new Vector3(0, 0f, 1f),
            new Vector3(0, 0f, 1f),
            new Vector3(0, 0f, 1f),
            new Vector3(0, 0f, 1f),
            };
            meshToFill.normals = _normals;
            // The quad is built from triangles 0-1-2 and 3-2-1.
            int[] _indices = new int[6] { 0, 1, 2, 3, 2, 1 };
            meshToFill.triangles = _indices;

            Vector2 _bottomLeftUV = new Vector2(0f, 0f);
            Vector2 _topLeftUV = new Vector2(0f, 1f);
            Vector2 _bottomRightUV = new Vector2(1f, 0f);
            Vector2 _topRightUV = new Vector2(1f, 1f);
            // The UV order matches the corner order of _wuv: bottom-left, top-left, bottom-right,
            // top-right.
            Vector2[] _uv = new Vector2[4]
                {
                _bottomLeftUV,
                _topLeftUV,
                _bottomRightUV,
                _topRightUV
                };
            meshToFill.uv = _uv;

            Color _pixelColor;
            _pixelColor = meshColor;
            // Alpha is fixed at 0.25 on all four corners; only the RGB of meshColor carries
            // through.
            Color[] _colors = new Color[4]
            {
            new Color(_pixelColor.r, _pixelColor.g, _pixelColor.b, 25f / 100f),
            new Color(_pixelColor.r, _pixelColor.g, _pixelColor.b, 25f / 100f),
            new Color(_pixelColor.r, _pixelColor.g, _pixelColor.b, 25f / 100f),
            new Color(_pixelColor.r, _pixelColor.g, _pixelColor.b, 25f / 100f)
            };
            meshToFill.colors = _colors;
        }
    }

    /// <summary>
    /// Moves points in place according to the mode. Mode 0 pushes every point offset units away
    /// from the centroid, and mode -1 leaves the points as they are. Mode 1 moves only odd-indexed
    /// points, along the direction from the next point toward them, and skips the whole shape when
    /// the centroid lies within 1 unit of the origin on both x and y. Any other value does nothing.
    /// </summary>
    private void OffsetShape(ref Vector3[] edgePoints, float offset, int ccw)
    {
        if (ccw == 0)
        {
            //CCW, Counter Clockwise
            Vector3 _verticesCum = new Vector3(0, 0, 0);
            int _edgePointsLength = edgePoints.Length;
            for (int _index = 0; _index < _edgePointsLength; _index++)
            {
                _verticesCum = _verticesCum + edgePoints[_index];
            }
            // Because the closing vertex repeats the first, that point counts twice in this
            // average.
            _verticesCum = _verticesCum / _edgePointsLength;
            for (int j = 0; j < edgePoints.Length; j++)
            {
                Vector3 _aimTemp = edgePoints[j] - _verticesCum;
                float _aimTempLength = _aimTemp.magnitude;
                Vector3 _aimDirection = _aimTemp / _aimTempLength;

                edgePoints[j] += (_aimDirection * offset);
            }
        }
        else if (ccw == -1)
        {
            //CW, Clockwise
            return;
        }
        else if (ccw == 1)
        {
            //CCW
            Vector3 _verticesCum = new Vector3(0, 0, 0);
            int _edgePointsLength = edgePoints.Length;
            for (int _index = 0; _index < _edgePointsLength; _index++)
            {
                _verticesCum = _verticesCum + edgePoints[_index];
            }
            _verticesCum = _verticesCum / edgePoints.Length;
            if ((Mathf.Abs(_verticesCum.x) < 1) && (Mathf.Abs(_verticesCum.y) < 1))
            {
                return;
            }

            for (int j = 0; j < edgePoints.Length; j++)
            {
                Vector3 _aimTemp = edgePoints[j] - _verticesCum;
                if (_aimTemp.magnitude == 0)
                {
                    // A point sitting exactly on the centroid has no direction, so it is nudged
                    // diagonally by offset on x and y instead.
                    edgePoints[j] += new Vector3(offset, offset, 0);
                    continue;
                }

                if ((ccw == 1) && (j % 2 == 1))
                {
                    int mPlus1 = j + 1;
                    // The last point pairs with index 0, following the closed loop.
                    if (mPlus1 >= edgePoints.Length)
                    {
                        mPlus1 = 0;
                    }

                    Vector3 _passingVertex = edgePoints[j];
                    Vector3 _passingVertex_1 = edgePoints[mPlus1];

                    Vector3 _offsetDirection = new Vector3(_passingVertex.x - _passingVertex_1.x, _passingVertex.y - _passingVertex_1.y, 0);
                    Vector3 _offsetDirectionNormalized = Vector3.Normalize(_offsetDirection);

                    edgePoints[j] += (_offsetDirectionNormalized * offset);
                }
            }
        }
    }
}
