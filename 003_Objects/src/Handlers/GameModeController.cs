using System.Collections.Generic;
using UnityEngine;

namespace Handlers
{
    /// <summary>
    /// The base of the game mode controller: the event it raises when the mode changes.
    /// </summary>
    public abstract class AGameModeController : SingletonMonoBehaviour<GameModeController>
    {
        public delegate void GameModeUpdatedEventHandler(EGameMode gameMode);
    }

    /// <summary>
    /// The game mode being played and the map features it uses; listeners hear every change of
    /// mode.
    /// </summary>
    public class GameModeController : AGameModeController
    {
        /// <summary>The map features of the current map.</summary>
        [SerializeField] private List<EMapFeature> mapFeatures = new List<EMapFeature>();

        public static event GameModeUpdatedEventHandler GameModeUpdated;

        public static EGameMode CurrentGameMode { get; private set; } = EGameMode.None;

        /// <summary>Sets the mode played and tells the listeners.</summary>
        public static void SetGameMode(EGameMode gameMode)
        {
            CurrentGameMode = gameMode;
            GameModeUpdated?.Invoke(gameMode);
        }

        public bool HasMapFeature(EMapFeature feature) => mapFeatures.Contains(feature);

        public void SetMapFeatures(IEnumerable<EMapFeature> features)
        {
            mapFeatures.Clear();
            mapFeatures.AddRange(features);
        }
    }
}
