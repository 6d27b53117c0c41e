using System.Collections.Generic;
using Velnodex.Interactables;

namespace APIs.DragAndDrop
{
    public partial class Interactable
    {
        /// <summary>What the interactable does when interacted with, in order.</summary>
        public List<InteractAction> InteractActions = new List<InteractAction>();

        public void AddInteract(InteractAction action)
        {
            if (!InteractActions.Contains(action))
                InteractActions.Add(action);
        }

        /// <summary>Runs each of the interactable's actions.</summary>
        public void Interact()
        {
            foreach (var action in InteractActions)
                action.Interact();
        }
    }
}
