using System;
using UnityEngine;

/// <summary>
/// The menu's announcement button, and the announcement panel it opens.
/// </summary>
public class AnnouncementButton : MonoBehaviour
{
    /// <summary>The announcement panel: shown or hidden, running its callback once shown.</summary>
    public class Announcement
    {
        public static Announcement Instance { get; } = new Announcement();

        public GameObject panel;
        public bool IsSetUp { get; private set; }
        public bool Shown { get; private set; }
        public bool ShownByPlayer { get; private set; }

        /// <summary>Finds the panel (the object named AnnouncementPanel) once the menu is loaded.</summary>
        public void Setup()
        {
            if (panel == null) panel = GameObject.Find("AnnouncementPanel");
            IsSetUp = true;
        }

        public void Show(bool byPlayer, Action shown)
        {
            Shown = true;
            ShownByPlayer = byPlayer;
            Debug.Log("[News] The announcement panel opens");
            if (panel != null) panel.SetActive(true);
            shown?.Invoke();
        }

        public void Hide()
        {
            Shown = false;
            if (panel != null) panel.SetActive(false);
        }
    }

    public void OnClick() => Announcement.Instance.Show(true, null);
}
