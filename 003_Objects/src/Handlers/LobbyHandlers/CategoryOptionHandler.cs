/*
 * A filter option that holds a modular UI button handler; both of its overrides, selecting the
 * option and resetting its translation, have empty bodies.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Utilities;

namespace Handlers.LobbyHandlers {
    public class CategoryOptionHandler : FilterOptionHandler {
        public ModularUIButtonHandler modularUIButtonHandler;
        
        public override void SelectOption(bool isOn) {

        }

        public override void ResetTranslation() {

        }
    }
}
