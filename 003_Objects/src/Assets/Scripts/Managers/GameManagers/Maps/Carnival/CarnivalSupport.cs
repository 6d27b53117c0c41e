using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Managers.GameManagers.Maps.Carnival
{
    /// <summary>
    /// The parts of a rollercoaster cart (or its mask) that hide and show the geese riding it: the
    /// body and player-part renderers, the front and back layers, and the cart's colliders. The
    /// flags tell which way the cart goes and whether it is shown.
    /// </summary>
    public class GeeseVisibilityHandler : MonoBehaviour
    {
        public Renderer bodyRenderer;
        public Renderer playerPartRenderer;
        public Renderer frontLayer;
        public Renderer backLayer;
        public List<Collider2D> colliders = new List<Collider2D>();

        public bool goesWest;
        public bool READONLY_isActivated;
    }

    /// <summary>The stages of the fallen-roller game: played as usual, or taken further (the riders leave at the south exits).</summary>
    public enum FallenRollerGameState
    {
        PLAY,
        TAKE_IT_FURTHER
    }

    /// <summary>The level's sorting layers.</summary>
    public static class LevelController
    {
        /// <summary>The sorting layer props draw in.</summary>
        public const string PROP_SORT = "Props";
    }

    /// <summary>The lines said to the player by their dialogue keys.</summary>
    public static class DialogueManager
    {
        /// <summary>Says the line of the key: its translation shows in the middle of the screen.</summary>
        public static void StartInteraction(string key) => global::Managers.UIManager.ShowCenterMessage(TranslationManager.GetTranslation(key));
    }
}
