using UnityEngine;

namespace Handlers.Sandbox
{
    /// <summary>The sandbox's options: the answers to its requests and the destruction buttons.</summary>
    public class SandboxOptionsManager : SingletonMonoBehaviour<SandboxOptionsManager>
    {
        /// <summary>Raised when a destruction button is clicked (with its building's index).</summary>
        public event System.Action<SandboxDestructionUIButton, int> OnDestructionButtonClicked;

        public SandboxResult LastResult { get; private set; } = SandboxResult.Success;

        /// <summary>Tells the player what the request came to (a refused one in the popup).</summary>
        public void OnSandboxResult(SandboxResult result)
        {
            LastResult = result;
            if (result == SandboxResult.Success)
                return;
            GenericPopupHandler popup = FindObjectOfType<GenericPopupHandler>(true);
            if (popup != null)
                popup.SetupPrompt("Sandbox", "This map is not approved yet, so its buildings can't be destroyed.", "OK");
            else
                Debug.LogWarning("[Sandbox] " + result);
        }

        public void SandboxDestructionButtonClicked(SandboxDestructionUIButton button, int buildingIndex) =>
            OnDestructionButtonClicked?.Invoke(button, buildingIndex);
    }
}
