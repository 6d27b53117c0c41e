using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Handlers.MenuSceneHandlers
{
    /// <summary>
    /// The room row as the gamepad drives it: the index of its button last selected, submitting the
    /// row (joining the room) and selecting its saved button again.
    /// </summary>
    public partial class RoomPrefabHandler
    {
        /// <summary>The index (among the row's buttons) of the button last selected.</summary>
        public int savedButtonIndex;

        /// <summary>The row is submitted: its join button is pressed.</summary>
        public void OnSubmit(BaseEventData eventData)
        {
            if (JoinRoomBtn != null && JoinRoomBtn.Button != null)
                JoinRoomBtn.Button.onClick.Invoke();
        }

        /// <summary>
        /// The row's saved button (the first when reset) becomes the selected object, after the
        /// delay when one is given.
        /// </summary>
        public void SelectNewButton(bool reset, float delay)
        {
            if (reset) savedButtonIndex = 0;
            if (delay > 0f && isActiveAndEnabled) StartCoroutine(SelectAfter(delay));
            else SelectSaved();
        }

        private IEnumerator SelectAfter(float delay)
        {
            yield return new WaitForSeconds(delay);
            SelectSaved();
        }

        private void SelectSaved()
        {
            Selectable[] buttons = GetComponentsInChildren<Selectable>();
            if (buttons.Length == 0 || EventSystem.current == null) return;
            savedButtonIndex = Mathf.Clamp(savedButtonIndex, 0, buttons.Length - 1);
            EventSystem.current.SetSelectedGameObject(buttons[savedButtonIndex].gameObject);
        }
    }
}
