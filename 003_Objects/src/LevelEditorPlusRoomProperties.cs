using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The room properties of levels made in the level editor, which a search can filter on too:
/// each as "key = value" under the filter's name.
/// </summary>
public static class LevelEditorPlusRoomProperties
{
    public static readonly Dictionary<string, string> Properties = new Dictionary<string, string>();

    /// <summary>The editor levels' conditions for the filter; empty when there are none.</summary>
    public static string ConstructStringForFiltering(string filterName) =>
        Properties.Count == 0 ? string.Empty : $"{filterName}: " + string.Join(" AND ", Properties.Select(pair => $"{pair.Key} = '{pair.Value}'"));
}
