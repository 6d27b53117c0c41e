/*
 * Holds the UI references for one outfit preset slot: a name input, a selection toggle, an
 * outline, the goose's rect with two alternative position transforms, add, equip, delete and edit
 * buttons, and a modular handler for the equip button.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using TMPro;
using Handlers.CommonHandlers.UIHandlers;

namespace Handlers.LobbyHandlers {
    public class OutfitPresetSaveSlot : MonoBehaviour {
        public GooseCosmeticUIHandler gooseCosmeticUIHandler;
        public TMP_InputField nameInputField;
        public Toggle toggle;
        public Image outline;
        public RectTransform gooseRectTransform;
        public RectTransform goosePositionDefault;
        public RectTransform goosePositionWithPet;
        [Header("Button")]
        public Button addPresetButton;
        public Button equipButton;
        public Button deleteButton;
        public Button editPresetButton;
        [Header("Modular Buttons")]
        public ModularUIButtonHandler equipButtonHandler;
        /// <summary>
        /// Private, so it is not shown or edited in the Inspector.
        /// </summary>
        private OutfitPreset outfitPreset;

        /// <summary>
        /// Subscribers receive the standard EventHandler sender and EventArgs pair.
        /// </summary>
        public event EventHandler OnEditCompleted;
    }
}
