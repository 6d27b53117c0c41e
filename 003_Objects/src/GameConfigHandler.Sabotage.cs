using System;
using UnityEngine;

public partial class GameConfigHandler
{
    /// <summary>
    /// The sabotages' settings: the Mayan bridge's sounds.
    /// </summary>
    [Serializable]
    public class SabotageConfig
    {
        public AudioClip MayanBridgeDownCover;
        public AudioClip MayanBridgeDownEnd;
    }

    /// <summary>
    /// The game's configuration.
    /// </summary>
    [Serializable]
    public class GameConfigObject
    {
        public SabotageConfig SabotageManagerConfig = new SabotageConfig();
    }

    public GameConfigObject ConfigObject = new GameConfigObject();
}
