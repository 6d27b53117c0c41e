/*
 * Holds an image object and a modular button handler for the crafting tab; its Start and toggle
 * callback have empty bodies.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Handlers.LobbyHandlers {
    public class CraftingTabHandler : MonoBehaviour {
        [SerializeField] private GameObject imageToActivate;
        private ModularUIButtonHandler buttonHandler;

        private void Start() {

        }

        private void OnToggleValueChanged(bool value) {

        }
    }
}
