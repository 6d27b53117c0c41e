using UnityEngine;
using UnityEngine.UI;

namespace UI.Menu_Panel
{
    /// <summary>The main menu's button panel.</summary>
    public class MenuButtonPanelManager : MonoBehaviour
    {
        /// <summary>The live panel, or null outside the main menu.</summary>
        public static MenuButtonPanelManager Instance { get; private set; }

        /// <summary>The menu's main button (play).</summary>
        [SerializeField] private Button mainButton;

        private void Awake() => Instance = this;

        private void OnDestroy()
        {
            if (Instance == this)
                Instance = null;
        }

        /// <summary>Runs the main button as if the player pressed it.</summary>
        public void FakeMainButtonRun()
        {
            if (mainButton != null)
                mainButton.onClick.Invoke();
        }
    }
}
