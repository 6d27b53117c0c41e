/*
 * Checks the news end to end. Post writes JSON to the backend's news path and blocks until the
 * reply arrives, throwing if it is not a success. The test clears the stored UpdatedAt key, posts
 * a news item and boots to the menu, where the panel shows with that item's text. A refetch after
 * the panel is closed must leave it hidden, and posting an empty object in finally clears the news
 * for later runs.
 */
using System.Net.Http;
using System.Text;
using Host;
using Managers;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Tests.HostRun;

namespace Tests.Social
{
    /// <summary>The news: posted to the backend, fetched while loading, shown once by the menu.</summary>
    public class NewsTests
    {
        static void Post(string json)
        {
            using var http = new HttpClient();
            // The URL is the backend's base address for this version with news appended; Result
            // blocks until the post completes.
            http.PostAsync(GameBackend.Start(StartSettings.Version) + "news", new StringContent(json, Encoding.UTF8, "application/json")).Result.EnsureSuccessStatusCode();
        }

        [Fact]
        public void TheNewsPostedToTheBackendShowsOnTheMenuOnceAndItsCloseButtonHidesIt()
        {
            string startScene = SceneManager.GetActiveScene().name;
            // The UpdatedAt preference is deleted so the posted news counts as new when the menu
            // loads.
            PlayerPrefs.DeleteKey("UpdatedAt");
            Post("{\"key\":\"Spring update\",\"announcement\":\"The pond is open again.\"}");
            try
            {
                StartToTheMenu();
                Assert.True(ServicesBackend.RunUntil(() => AnnouncementButton.Announcement.Instance.panel.activeSelf));
                Assert.Equal("The pond is open again.", PlayFabHelpers.AnnouncementsData.announcement);
                Click(StartSettings.SocialPlaces["Announcement Close"]);
                Assert.False(AnnouncementButton.Announcement.Instance.panel.activeSelf);

                // The fetched data is cleared so the wait below can tell when the refetch has
                // arrived.
                PlayFabHelpers.AnnouncementsData = null;
                HamburgerMenuManager.I.FetchAnnouncement();
                Assert.True(ServicesBackend.RunUntil(() => PlayFabHelpers.AnnouncementsData != null));
                // The news was already shown once, so the refetch must not open the panel again.
                Assert.False(AnnouncementButton.Announcement.Instance.panel.activeSelf);
            }
            finally
            {
                Post("{}");
                Leave(startScene);
            }
        }
    }
}
