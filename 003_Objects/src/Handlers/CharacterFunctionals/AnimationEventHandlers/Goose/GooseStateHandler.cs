using UnityEngine;

namespace Handlers.CharacterFunctionals.AnimationEventHandlers.Goose
{
    /// <summary>
    /// Switches the goose between its looks (its children, one shown at a time) while enabled.
    /// </summary>
    public class GooseStateHandler : MonoBehaviour
    {
        public int state;

        private void Update()
        {
            for (int i = 0; i < transform.childCount; i++)
                transform.GetChild(i).gameObject.SetActive(i == state);
        }
    }
}
