using System.IO;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The game's save files: each key is a file of the current save's folder under the persistent
/// data path, holding its value as text (a string as is, anything else as JSON).
/// </summary>
public static class GSaveManager
{
    public class GSave
    {
        public readonly string folder;

        public GSave(string folder) => this.folder = folder;

        public string PathOf(string key) => Path.Combine(folder, key);

        public T Read<T>(string key)
        {
            string text = File.ReadAllText(PathOf(key));
            return typeof(T) == typeof(string) ? (T)(object)text : JsonConvert.DeserializeObject<T>(text);
        }
    }

    private static GSave current;

    public static GSave CurrentSave() => current ??= new GSave(Path.Combine(Application.persistentDataPath, "saves"));

    public static bool HasFile(string key) => File.Exists(CurrentSave().PathOf(key));
}
