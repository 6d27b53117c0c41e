using System;
using System.Collections.Generic;
using System.Linq;

public partial class GameModesData
{
    /// <summary>
    /// The player's part in a session: hosting, invited or matched at random, locally, online or through Steam.
    /// </summary>
    public enum ESelectMap
    {
        LOCAL_MULTI_HOST,
        ONLINE_MULTI_HOST,
        STEAM_MULTI_HOST,
        LOCAL_MULTI_INVITE,
        ONLINE_MULTI_INVITE,
        STEAM_MULTI_INVITE,
        LOCAL_MULTI_RANDOM,
        ONLINE_MULTI_RANDOM,
        STEAM_MULTI_RANDOM
    }

    /// <summary>
    /// A session kind's data: how it picks its map, its loading screen's picture and where it sits,
    /// and the build index of the scene it loads.
    /// </summary>
    [Serializable]
    public class SessionData
    {
        public ESelectMap selectMap;
        public UnityEngine.Sprite _gameModeVisual;
        public UnityEngine.Vector2 _loadingBackgroundPosition;
        public int _iSceneNumber;
    }

    /// <summary>The sessions' data, by session kind (in ESelectMap's order).</summary>
    public List<SessionData> datas = Enum.GetValues(typeof(ESelectMap)).Cast<ESelectMap>().Select(kind => new SessionData { selectMap = kind }).ToList();
}
