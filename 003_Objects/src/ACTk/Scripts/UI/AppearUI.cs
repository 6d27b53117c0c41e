using UnityEngine;

namespace ACTk.Scripts.UI
{
    /// <summary>The locked screen over a text field, shown when the field can take no more input.</summary>
    public class AppearUI : MonoBehaviour
    {
        [SerializeField] private GameObject lockedScreen;

        public bool IsLockedScreenShown => lockedScreen != null && lockedScreen.activeSelf;

        public void PopupLockedScreen()
        {
            if (lockedScreen != null)
                lockedScreen.SetActive(true);
        }

        public void HideLockedScreen()
        {
            if (lockedScreen != null)
                lockedScreen.SetActive(false);
        }
    }
}
