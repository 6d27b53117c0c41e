// Stand-in for the Unity engine: materials and shaders keep their properties as state; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        static readonly Dictionary<int, object> globals = new Dictionary<int, object>();

        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();

        // No shader assets are built here: a shader is known by its name, one shader a name (as Unity's Find gives the same asset).
        public static Shader Find(string name)
        {
            lock (found)
            {
                if (!found.TryGetValue(name, out Shader shader) || shader == null) found[name] = shader = new Shader { name = name };
                return shader;
            }
        }

        /// <summary>
        /// This is internal here, while Unity's PropertyToID is public. IDs count up from 1 in the
        /// order names are first asked for.
        /// </summary>
        internal static int PropertyToID(string name)
        {
            lock (ids)
            {
                if (!ids.TryGetValue(name, out int id)) ids[name] = id = ids.Count + 1;
                return id;
            }
        }

        public static void SetGlobalFloat(string name, float value) { SetGlobalFloat(PropertyToID(name), value); }

        public static void SetGlobalFloat(int nameID, float value) { globals[nameID] = value; }

    }

    public class Material : Object
    {
        readonly Dictionary<int, object> properties = new Dictionary<int, object>();
        readonly HashSet<string> keywords = new HashSet<string>();

        public Shader shader { get; set; }

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader != null ? shader.name : "";
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            properties = new Dictionary<int, object>(source.properties);
            keywords = new HashSet<string>(source.keywords);
        }

        // The shaders here have one pass; making it current draws nothing.
        public int passCount => 1;

        public bool SetPass(int pass) { return pass >= 0 && pass < passCount; }

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }

        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }

        T Get<T>(int id) { return properties.TryGetValue(id, out var v) && v is T t ? t : default; }

        public void SetFloat(string name, float value) { SetFloat(Shader.PropertyToID(name), value); }

        public void SetFloat(int nameID, float value) { properties[nameID] = value; }

        public float GetFloat(string name) { return GetFloat(Shader.PropertyToID(name)); }

        public float GetFloat(int nameID) { return Get<float>(nameID); }

        public void SetInt(string name, int value) { SetFloat(name, value); }

        public int GetInt(string name) { return (int)GetFloat(name); }

        public void SetColor(string name, Color value) { SetColor(Shader.PropertyToID(name), value); }

        public void SetColor(int nameID, Color value) { properties[nameID] = value; }

        public Color GetColor(string name) { return GetColor(Shader.PropertyToID(name)); }

        public Color GetColor(int nameID) { return properties.TryGetValue(nameID, out var v) && v is Color c ? c : Color.white; }

        public void SetVector(string name, Vector4 value) { SetVector(Shader.PropertyToID(name), value); }

        public void SetVector(int nameID, Vector4 value) { properties[nameID] = value; }

        public Vector4 GetVector(string name) { return Get<Vector4>(Shader.PropertyToID(name)); }

        public void SetTexture(string name, Texture value) { SetTexture(Shader.PropertyToID(name), value); }

        public void SetTexture(int nameID, Texture value) { properties[nameID] = value; }

        public Texture GetTexture(string name) { return Get<Texture>(Shader.PropertyToID(name)); }

        public void DisableKeyword(string keyword) { keywords.Remove(keyword); }

        public void EnableKeyword(string keyword) { keywords.Add(keyword); }

        public bool IsKeywordEnabled(string keyword) { return keywords.Contains(keyword); }
    }
}
