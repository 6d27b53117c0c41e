using System.Collections.Generic;
using System.Linq;

/// <summary>The kinds of the map's feature helps.</summary>
public partial class GameMapHelpInfo
{
    public List<string> helpInfo => (includedHelpInfo ?? new List<MapHelpValue>()).Where(v => v != null).Select(v => v.mapHelpInfoType).ToList();
}
