/*
 * Keeps a serialized array of wheel buttons, each with an optional highlight image, lights only
 * the highlight of the effect clicked, and hands the array out to other code.
 */
using System;
using Photon.Pun;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.InputSystem;

namespace Handlers.Sandbox
{
    public partial class SandboxWheelOfEffectsUI : MonoBehaviour
    {
        [Serializable]
        public struct WheelEffectButton
        {
            public Button button;
            public Image highlight;
        }

        [SerializeField]
        private WheelEffectButton[] wheelEffectButtons;

        /// <summary>The effect clicked is the one highlighted.</summary>
        public void OnWheelEffectClicked(int wheelEffect)
        {
            // An index outside the array clears every highlight, and entries without an image are
            // skipped.
            for (int i = 0; i < wheelEffectButtons.Length; i++)
                if (wheelEffectButtons[i].highlight != null)
                    wheelEffectButtons[i].highlight.enabled = i == wheelEffect;
        }

        public WheelEffectButton[] GetEffectButtons()
        {
            return wheelEffectButtons;
        }
    }
}
