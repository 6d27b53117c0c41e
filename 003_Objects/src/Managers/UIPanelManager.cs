using System;
using System.Collections.Generic;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;

namespace Managers
{
    /// <summary>
    /// Opens the app's panels by their id, and keeps whose profile the profile panel shows.
    /// </summary>
    public class UIPanelManager : Singleton<UIPanelManager>
    {
        /// <summary>A panel and its id.</summary>
        [Serializable]
        public class PanelEntry
        {
            public EPanelID id;
            public GameObject panel;
        }

        [SerializeField] private List<PanelEntry> panels = new List<PanelEntry>();

        /// <summary>The user id of the profile the home's profile panel shows.</summary>
        public static string HomeSelectedPlayerProfile;

        /// <summary>The local player's user id (its own profile).</summary>
        public static string LocalPlayerProfile => PlayableEntity.Instance != null ? PlayableEntity.Instance.UserID : null;

        /// <summary>Opens the panel of the id; with closeOthers, every other panel closes.</summary>
        public void OpenPanel(EPanelID id, bool closeOthers = false)
        {
            foreach (PanelEntry entry in panels)
            {
                if (entry.panel == null)
                    continue;
                if (entry.id == id)
                    entry.panel.SetActive(true);
                else if (closeOthers)
                    entry.panel.SetActive(false);
            }
        }

        public bool IsPanelOpen(EPanelID id) => panels.Exists(entry => entry.id == id && entry.panel != null && entry.panel.activeSelf);
    }
}
