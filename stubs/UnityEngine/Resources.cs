// Stand-in for the Unity engine: Resources, assets loaded by path from the Resources folder (Application.dataPath/Resources;
// setting: environment variable ENGINE_RESOURCES_PATH). Text files load as TextAsset; the assets that are no files (prefabs)
// are put there by the host with Add; anything not there loads as null.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        /// <summary>The assets that are no files (prefabs the host builds), by path.</summary>
        static readonly Dictionary<string, Object> assets = new();

        /// <summary>Puts an asset that is no file (a prefab) in the Resources folder, at its path.</summary>
        public static void Add(string path, Object asset) => assets[path] = asset;

        static readonly string[] textExtensions = { ".txt", ".json", ".bytes", ".csv", ".xml", ".html", ".htm", ".yaml", ".fnt", ".md" };

        static string Folder => Environment.GetEnvironmentVariable("ENGINE_RESOURCES_PATH") is string v && v.Length > 0 ? v : Path.Combine(Application.dataPath, "Resources");

        static Object LoadFile(string file, Type type)
        {
            if (!textExtensions.Contains(Path.GetExtension(file).ToLowerInvariant()) || !type.IsAssignableFrom(typeof(TextAsset))) return null;
            return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileNameWithoutExtension(file) };
        }

        static IEnumerable<string> Files(string path)
        {
            string full = Path.Combine(Folder, path.Replace('/', Path.DirectorySeparatorChar));
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return Enumerable.Empty<string>();
            string stem = Path.GetFileName(full);
            return Directory.GetFiles(dir).Where(f => Path.GetFileNameWithoutExtension(f) == stem).OrderBy(f => f, StringComparer.Ordinal);
        }

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path, Type systemTypeInstance) =>
            assets.TryGetValue(path, out Object asset) && asset && systemTypeInstance.IsInstanceOfType(asset) ? asset : Files(path).Select(f => LoadFile(f, systemTypeInstance)).FirstOrDefault(o => o != null);

        public static Object[] LoadAll(string path) => LoadAll(path, typeof(Object));
        public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).Cast<T>().ToArray();
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            string dir = Path.Combine(Folder, path.Replace('/', Path.DirectorySeparatorChar));
            if (!Directory.Exists(dir)) return new Object[0];
            return Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => LoadFile(f, systemTypeInstance)).Where(o => o != null).ToArray();
        }
    }

    /// <summary>A text or binary file loaded as an asset.</summary>
    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;
        public TextAsset() : this("") { }
        public TextAsset(string text) { m_Bytes = System.Text.Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes) { m_Bytes = bytes; }
        public string text => System.Text.Encoding.UTF8.GetString(m_Bytes);
        public byte[] bytes => m_Bytes;
        public override string ToString() => text;
    }
}
