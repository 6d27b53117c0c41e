public partial class MapsData
{
    public partial class MapBubble
    {
        /// <summary>The map's download id (its map id's name).</summary>
        public string persistentID => mapId.ToString();
    }
}
