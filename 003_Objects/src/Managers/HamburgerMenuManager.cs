using System;
using Handlers;
using Handlers.MenuSceneHandlers;
using Newtonsoft.Json;
using Objects;
using UnityEngine;

namespace Managers
{
    /// <summary>
    /// The side menu; fetches the latest announcement (the news) from the game's backend for the
    /// menu, which shows it once while it is new.
    /// </summary>
    public class HamburgerMenuManager : Singleton<HamburgerMenuManager>
    {
        public string announcement;

        public async void FetchAnnouncement()
        {
            Announcements news;
            try
            {
                news = JsonConvert.DeserializeObject<Announcements>(await VerificationHandler.I.Get("news"));
            }
            catch (Exception e)
            {
                Debug.LogWarning("[News] not fetched: " + e.Message);
                return;
            }
            if (string.IsNullOrEmpty(news?.announcement)) return;
            announcement = news.announcement;
            PlayFabHelpers.AnnouncementsData = news;
            Debug.Log($"[News] {news.key}: {news.announcement}");
            if (MenuSceneHandler.Instance != null) MenuSceneHandler.Instance.ShowAnnouncementIfNew(news);
        }
    }
}
