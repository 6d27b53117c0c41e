using UnityEngine;

namespace Handlers.CharacterFunctionals.AnimationEventHandlers.Goose
{
    /// <summary>
    /// Marks a hat's own parts in a goose preview: emptying the preview keeps them.
    /// </summary>
    public class UIHatAttributes : MonoBehaviour
    {
    }
}
