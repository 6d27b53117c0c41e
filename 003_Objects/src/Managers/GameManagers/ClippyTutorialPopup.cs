using UnityEngine;

namespace Managers.GameManagers
{
    /// <summary>The tutorial's popup (the movement choice shown over the game).</summary>
    public static class ClippyTutorialPopup
    {
        public static GameObject Popup;

        public static void HidePopup()
        {
            if (Popup != null) Popup.SetActive(false);
        }
    }
}
