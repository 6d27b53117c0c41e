using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace Managers
{
    /// <summary>The kinds of gift box a gift comes in.</summary>
    public enum GiftBoxType
    {
        common,
        rare,
        godlike
    }

    /// <summary>What opening a news item's push notification does.</summary>
    public enum PushNotificationType
    {
        None,
        OpenGiftBox
    }

    /// <summary>A news item for the player: its text, what its notification opens (and with what), and when it expires.</summary>
    [Serializable]
    public class News
    {
        public string title;
        public string message;
        public PushNotificationType pushNotificationType;
        public string pushNotificationData;
        public DateTime expireDate;
    }

    /// <summary>The player's news, kept until they expire; saved news stays over sessions.</summary>
    public class NewsManager : Singleton<NewsManager>
    {
        private const string SAVE_KEY = "News";

        private List<News> news;

        /// <summary>The news not yet expired.</summary>
        public IReadOnlyList<News> CurrentNews
        {
            get
            {
                Load();
                news.RemoveAll(n => n.expireDate < DateTime.Now);
                return news;
            }
        }

        /// <summary>Adds the news item; with save, the news are written to this device's data.</summary>
        public void AddNews(News item, bool save)
        {
            Load();
            news.Add(item);
            if (save)
                PlayerPrefs.SetString(SAVE_KEY, JsonConvert.SerializeObject(news));
        }

        private void Load()
        {
            if (news != null)
                return;
            string saved = PlayerPrefs.GetString(SAVE_KEY, null);
            news = string.IsNullOrEmpty(saved) ? new List<News>() : JsonConvert.DeserializeObject<List<News>>(saved) ?? new List<News>();
        }
    }
}
