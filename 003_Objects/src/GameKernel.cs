using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's core: the handler that holds the modes and maps of the match being set up.
/// </summary>
public static partial class GameKernel
{
    private static GameKernelHandler handler;

    /// <summary>The scene's handler (found once, made when there is none).</summary>
    public static GameKernelHandler CurrentHandlerMono
    {
        get
        {
            if (handler == null)
                handler = Object.FindObjectOfType<GameKernelHandler>() ?? new GameObject(nameof(GameKernelHandler)).AddComponent<GameKernelHandler>();
            return handler;
        }
    }
}

/// <summary>
/// The modes the match can be played in, the maps it will play, and the mode chosen.
/// </summary>
public class GameKernelHandler : MonoBehaviour
{
    /// <summary>
    /// The queue of maps to play, by map index.
    /// </summary>
    public class MapSwitcher
    {
        public List<int> MapIndexes = new List<int>();
    }

    /// <summary>
    /// A map's data: the index of its game mode among the modes.
    /// </summary>
    [System.Serializable]
    public class MapAssetData
    {
        public int Gamemode;
    }

    /// <summary>
    /// The maps' data, by map index.
    /// </summary>
    [System.Serializable]
    public class MapDatabase
    {
        public List<MapAssetData> maps = new List<MapAssetData>();

        public MapAssetData GetAssetData(int index) => maps[index];
    }

    /// <summary>The modes' data, in menu order.</summary>
    public Dictionary<EGameMode, GameModeData> gameModeData = new Dictionary<EGameMode, GameModeData>();

    public MapSwitcher mapSwitcher = new MapSwitcher();
    public MapDatabase mapDatabase = new MapDatabase();

    /// <summary>The mode chosen.</summary>
    public EGameMode gameModeIdx;
}
