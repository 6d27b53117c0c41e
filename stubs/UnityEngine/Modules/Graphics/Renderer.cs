// Stand-in for the Unity engine: renderers keep what they would draw as state; nothing is drawn.
using System;

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}

namespace UnityEngine
{
    public enum LineAlignment { View, TransformZ }

    public class Renderer : Component
    {
        Material[] shared;
        bool instanced;

        public bool enabled { get; set; } = true;

        public bool forceRenderingOff { get; set; }

        public int sortingOrder { get; set; }

        public string sortingLayerName { get; set; } = "Default";

        public Rendering.ShadowCastingMode shadowCastingMode { get; set; } = Rendering.ShadowCastingMode.On;

        public bool receiveShadows { get; set; } = true;

        // A renderer made in code carries the engine's default material.
        public Renderer() { shared = new[] { new Material(Shader.Find(DefaultShader)) } ; }

        protected virtual string DefaultShader => "Standard";

        public Material sharedMaterial
        {
            get => shared.Length > 0 ? shared[0] : null;
            set { shared = new[] { value }; instanced = false; }
        }

        public Material[] sharedMaterials
        {
            get => (Material[])shared.Clone();
            set { shared = (Material[])value.Clone(); instanced = false; }
        }

        // Reading the materials gives this renderer its own copies, as the engine does.
        public Material[] materials
        {
            get
            {
                if (!instanced) shared = Array.ConvertAll(shared, m => m == null ? null : new Material(m) { name = m.name + " (Instance)" });
                instanced = true;
                return (Material[])shared.Clone();
            }
            set => sharedMaterials = value;
        }

        public Material material
        {
            get { var all = materials; return all.Length > 0 ? all[0] : null; }
            set => sharedMaterial = value;
        }

        protected virtual Bounds LocalBounds => new Bounds(Vector3.zero, Vector3.zero);

        public Bounds bounds
        {
            get
            {
                Bounds local = LocalBounds;
                Vector3 s = transform.lossyScale;
                // Rotation is ignored here: the box is only moved and scaled, while Unity's bounds
                // enclose the rotated renderer.
                return new Bounds(transform.TransformPoint(local.center), Vector3.Scale(local.size, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z))));
            }
        }

        // Whether any enabled orthographic camera's view takes in this renderer's bounds.
        public bool isVisible
        {
            get
            {
                if (!enabled || forceRenderingOff || !gameObject.activeInHierarchy) return false;
                Bounds b = bounds;
                foreach (Camera camera in Camera.all)
                {
                    if (!camera.isActiveAndEnabled) continue;
                    Vector3 c = camera.transform.position;
                    float h = camera.orthographicSize, w = h * camera.aspect;
                    // Every enabled camera is tested as a rectangle in x and y built from its
                    // orthographicSize and aspect, whether or not it is orthographic, and culling
                    // masks and depth are ignored. Unity instead sets isVisible from whether any
                    // camera actually renders the object.
                    if (b.max.x >= c.x - w && b.min.x <= c.x + w && b.max.y >= c.y - h && b.min.y <= c.y + h) return true;
                }
                return false;
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }

        public Color color { get; set; } = Color.white;

        public bool flipX { get; set; }

        public Vector2 size { get; set; }

        protected override string DefaultShader => "Sprites/Default";

        protected override Bounds LocalBounds => sprite != null ? sprite.bounds : base.LocalBounds;
    }

    public class Mesh : Object
    {
        /// <summary>
        /// Unity's mesh arrays are copies on each get. Here the stored array itself is given, so
        /// writing into it changes the mesh.
        /// </summary>
        public Vector3[] vertices { get; set; } = Array.Empty<Vector3>();

        public int[] triangles { get; set; } = Array.Empty<int>();

        public Vector3[] normals { get; set; } = Array.Empty<Vector3>();

        public Vector2[] uv { get; set; } = Array.Empty<Vector2>();

        public Color[] colors { get; set; } = Array.Empty<Color>();

        public void Clear()
        {
            vertices = Array.Empty<Vector3>();
            triangles = Array.Empty<int>();
            normals = Array.Empty<Vector3>();
            uv = Array.Empty<Vector2>();
            colors = Array.Empty<Color>();
        }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }

    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    // Legacy 3D text: keeps its text; nothing is drawn.
    public class TextMesh : Component
    {
        public string text { get; set; } = "";
    }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = Array.Empty<Vector3>();

        public int positionCount
        {
            get => positions.Length;
            set => Array.Resize(ref positions, value);
        }

        public float startWidth { get; set; } = 1f;

        public float endWidth { get; set; } = 1f;

        public bool loop { get; set; }

        public bool useWorldSpace { get; set; } = true;

        public LineAlignment alignment { get; set; }

        public void SetPosition(int index, Vector3 position) { positions[index] = position; }

        public void SetPositions(Vector3[] points) { Array.Copy(points, positions, Math.Min(points.Length, positions.Length)); }
    }
}
