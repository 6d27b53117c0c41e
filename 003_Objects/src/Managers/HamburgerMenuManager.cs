using Handlers;
using UnityEngine;

namespace Managers
{
    /// <summary>
    /// The side menu; shows the latest announcement, read from the broadcast data.
    /// </summary>
    public class HamburgerMenuManager : Singleton<HamburgerMenuManager>
    {
        public string announcement;

        public void FetchAnnouncement()
        {
            announcement = DataHandler.I.RequestBroadcastMessageData()?["Message"] as string;
            if (announcement != null) Debug.Log("[HamburgerMenu] " + announcement);
        }
    }
}
