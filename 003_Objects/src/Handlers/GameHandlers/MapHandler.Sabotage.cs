using System.Linq;

namespace Handlers.GameHandlers
{
    public partial class MapHandler
    {
        /// <summary>The kind of area the local player stands in.</summary>
        public static Area_Types CurrentAreaType { get; set; }

        /// <summary>The id of the sabotage running now; null when none runs.</summary>
        public static string CurrentSabotage { get; set; }

        /// <summary>The map's spot of the sabotage; null when the map has none.</summary>
        public static object GetSabotageSpot(string sabotageId) =>
            FindObjectsOfType<Sabotage_Spots>().FirstOrDefault(s => s.sabotageId == sabotageId);
    }
}
