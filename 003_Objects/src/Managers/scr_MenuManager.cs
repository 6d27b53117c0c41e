using System.Collections.Generic;
using System.Linq;
using Objects;
using UnityEngine;

namespace Managers
{
    /// <summary>
    /// The menu screens, by index: switching shows one and hides the others.
    /// </summary>
    public class scr_MenuManager : Singleton<scr_MenuManager>
    {
        public List<GameObject> menus = new();
        public int currentMenu = -1;
        /// <summary>
        /// The broadcast message the current menu shows, when it shows one.
        /// </summary>
        public BroadcastMessageModel shownMessage;
        public List<string> photonRegionsHolders = new();
        public string regionsVersion;

        public void SwitchMenu(int index, BroadcastMessageModel message = null)
        {
            currentMenu = index;
            shownMessage = message;
            for (int i = 0; i < menus.Count; i++)
                if (menus[i] != null) menus[i].SetActive(i == index);
        }

        /// <summary>
        /// Lists the regions the cloud offers this version of the game.
        /// </summary>
        public void PopulatePhotonRegionsHolders(string userVersion)
        {
            regionsVersion = userVersion;
            photonRegionsHolders = MainManager.I.photonRegionsLookup.Where(r => r.Value.available).Select(r => r.Key).ToList();
        }
    }
}
