using System;
using UnityEngine;

public partial class MapsData
{
    /// <summary>A map as the tutorial's map filter shows it: its name, picture and its areas' pictures.</summary>
    [Serializable]
    public class MapOptionData
    {
        public string mapName;
        public Sprite mapSprite;
        public Sprite[] mapImages = Array.Empty<Sprite>();
    }

    /// <summary>The maps of the tutorial's map filter, by map id.</summary>
    public MapOptionData[] mapOptionsData = Array.Empty<MapOptionData>();
}
