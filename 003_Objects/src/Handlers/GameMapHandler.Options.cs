using Schemas;

namespace Handlers
{
    public partial class GameMapHandler
    {
        /// <summary>The map whose options the handler shows.</summary>
        public GameMap MapOptions { get; private set; }

        /// <summary>Shows the map's options; with highlight, the map's border shows it is chosen.</summary>
        public void UpdateMapOptions(GameMap map, bool highlight)
        {
            MapOptions = map;
            if (border != null)
                border.enabled = highlight;
        }
    }
}
