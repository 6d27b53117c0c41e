/*
 * Shows and hides one preferred-roles panel object on a singleton; IsOpen reads the panel's own
 * active flag, so it reports false when no panel is assigned.
 */
using UnityEngine;

namespace Handlers.SettingsHandler
{
    /// <summary>
    /// The panel where the player picks the roles they prefer.
    /// </summary>
    public class PreferredRolesHandler : Singleton<PreferredRolesHandler>
    {
        [SerializeField] private GameObject preferredRolesPanel;

        public bool IsOpen => preferredRolesPanel != null && preferredRolesPanel.activeSelf;

        public void OpenPreferredRolesPanel()
        {
            // With no panel assigned, both open and close do nothing.
            if (preferredRolesPanel != null)
                preferredRolesPanel.SetActive(true);
        }

        public void ClosePreferredRolesPanel()
        {
            if (preferredRolesPanel != null)
                preferredRolesPanel.SetActive(false);
        }
    }
}
