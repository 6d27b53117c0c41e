using System.Collections.Generic;
using Objects;
using UnityEngine;

namespace Managers
{
    /// <summary>The unlockables the game knows, looked up by id.</summary>
    [System.Serializable]
    public class UnlockableCatalog
    {
        public List<UnlockableInfo> unlockableDatabase = new List<UnlockableInfo>();

        public UnlockableInfo GetUnlockableByID(string id) => unlockableDatabase.Find(u => u != null && u.id == id);
    }

    /// <summary>The unlockables catalogue, the players' pictures and the keys' sprites the chat uses.</summary>
    public partial class UIManager
    {
        public UnlockableCatalog unlockables = new UnlockableCatalog();

        private readonly Dictionary<string, Sprite> userImages = new Dictionary<string, Sprite>();

        public static UnlockableCatalog Unlockables => Instance.unlockables;

        /// <summary>The picture kept for the user, or none.</summary>
        public Sprite TryGetImage(string userId) => userId != null && userImages.TryGetValue(userId, out Sprite image) ? image : null;

        public void SetImage(string userId, Sprite image) => userImages[userId] = image;

        /// <summary>The text that shows the key's sprite.</summary>
        public string ReplaceInputKeySprite(KeyCode key) => $"<sprite name=\"{key}\">";
    }
}
