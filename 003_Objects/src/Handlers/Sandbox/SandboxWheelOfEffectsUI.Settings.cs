/*
 * Holds the wheel page's tab and button; the button comes from the inspector, or from the first
 * child lookup that finds one, which is then kept.
 */
using UnityEngine;

namespace Handlers.Sandbox
{
    public partial class SandboxWheelOfEffectsUI
    {
        [SerializeField] private MainUIButtonHandler mainUIButtonHandler;

        /// <summary>The page's tab.</summary>
        public MightexUITabSelectable mightexUITabSelectable;

        /// <summary>The page's button.</summary>
        public MainUIButtonHandler MainUIButtonHandler => mainUIButtonHandler != null ? mainUIButtonHandler : mainUIButtonHandler = GetComponentInChildren<MainUIButtonHandler>();
    }
}
