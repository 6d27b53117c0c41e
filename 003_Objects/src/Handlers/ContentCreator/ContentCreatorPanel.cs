/*
 * Shows the content creator panel through the controller manager, but only for users flagged as
 * supporter, contest content creator or staff; closing hides the UI with no such check.
 */
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace Handlers.ContentCreator
{
    // ReSharper disable once InconsistentNaming
    public class ContentCreatorPanel : Singleton<ContentCreatorPanel>
    {
        protected override void Awake()
        {
            base.Awake();
        }

        public void OpenPanel()
        {
            // Any one of the three flags is enough; when none is set, the call silently does
            // nothing.
            if (WorldUI.Instance.UserSupporter || WorldUI.Instance.UserContestCC || WorldUI.Instance.UserStaff)
            {
                ControllerManager.Instance.ToggleUI(true, "Content Creator Panel");
            }
        }

        public void ClosePanel()
        {
            ControllerManager.Instance.ToggleUI(false);
        }
    }
}
