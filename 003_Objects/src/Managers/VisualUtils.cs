using System;
using System.Collections.Generic;
using UnityEngine;

namespace Managers
{
    /// <summary>
    /// The roles' drawings on the map: circles, paths between rooms, and sprites from resources.
    /// </summary>
    public static class VisualUtils
    {
        private static readonly Dictionary<string, GameObject> circles = new Dictionary<string, GameObject>();

        /// <summary>The rooms one can walk between (both ways); a room is always reachable from itself.</summary>
        public static readonly HashSet<(string, string)> Paths = new HashSet<(string, string)>();

        /// <summary>Hides the circle of that id.</summary>
        public static void HideCircle(string id)
        {
            if (circles.TryGetValue(id, out var circle) && circle != null) circle.SetActive(false);
            if (CircleManager.CurrentId == id) CircleManager.HideAllCircles();
        }

        /// <summary>Whether one can walk from one room to the other.</summary>
        public static bool IsPathable(string fromRoom, string toRoom) =>
            fromRoom == toRoom || Paths.Contains((fromRoom, toRoom)) || Paths.Contains((toRoom, fromRoom));

        /// <summary>Loads the sprite (from the resources folder) and hands it to onLoaded (null when missing).</summary>
        public static void LoadSpriteFromResource(string path, Action<Sprite> onLoaded) =>
            onLoaded?.Invoke(ResourceHandler.GetSprite(path));

        /// <summary>A white disc of the size given (in pixels).</summary>
        public static Sprite CreateCircle(int size)
        {
            var texture = new Texture2D(size, size);
            float radius = size / 2f;
            for (int x = 0; x < size; x++)
            for (int y = 0; y < size; y++)
            {
                float dx = x - radius + 0.5f, dy = y - radius + 0.5f;
                texture.SetPixel(x, y, dx * dx + dy * dy <= radius * radius ? Color.white : Color.clear);
            }

            texture.Apply();
            return Sprite.Create(texture, new Rect(0, 0, size, size), new Vector2(0.5f, 0.5f));
        }
    }

    /// <summary>
    /// The mod's assets (from the resources folder, by file name without its extension).
    /// </summary>
    public static class ResourceHandler
    {
        public static Sprite GetSprite(string fileName) => Resources.Load<Sprite>(WithoutExtension(fileName));

        public static void GetOrLoadModAsset<T>(string fileName, Action<T> onLoaded) where T : UnityEngine.Object =>
            onLoaded?.Invoke(Resources.Load<T>(WithoutExtension(fileName)));

        /// <summary>The rich text tag showing the emoji of that file.</summary>
        public static string GetEmojiTag(string fileName) => "<sprite name=\"" + WithoutExtension(fileName) + "\">";

        private static string WithoutExtension(string fileName)
        {
            if (string.IsNullOrEmpty(fileName)) return fileName;
            int dot = fileName.LastIndexOf('.');
            return dot > 0 ? fileName.Substring(0, dot) : fileName;
        }
    }

    /// <summary>The mod's colours.</summary>
    public static class ExtendedColors
    {
        public static readonly Color cuckooOrange = new Color(0.95f, 0.55f, 0.15f);
        public static readonly Color duckOrange = new Color(1f, 0.6f, 0f);
        public static readonly Color transparentWhite = new Color(1f, 1f, 1f, 0.35f);
    }

    /// <summary>The mod's texts.</summary>
    public static class ExtendedStrings
    {
        public const string DuckTeamName = "Ducks";
        public const string CuckooLayEggPosition = "Hold to pick where the egg goes.";
        public const string DemolitionistCanHearTicking = "You can hear ticking...";

        public static string CuckooLayedEgg(string zoneName, string eggSize) => $"A cuckoo laid an egg of size {eggSize} in {zoneName}.";
    }

    /// <summary>The mod's sabotage ids.</summary>
    public static class ExtendedSabotageId
    {
        public const string LightsOff = "lights_off";
        public const string Lockdown = "lockdown";
    }
}
