using System.Collections.Generic;
using Handlers.GameHandlers.PlayerHandlers;

public abstract partial class MapManager
{
    /// <summary>A range of the map an ability works in, with the players found in it.</summary>
    public class AbilityRange
    {
        public readonly List<PlayableEntity> playersInRange = new List<PlayableEntity>();
    }

    /// <summary>The map's ability ranges by ability name; a range is made the first time it is asked for.</summary>
    public class AbilityRanges
    {
        private readonly Dictionary<string, AbilityRange> ranges = new Dictionary<string, AbilityRange>();

        public AbilityRange this[string ability] =>
            ranges.TryGetValue(ability, out var range) ? range : ranges[ability] = new AbilityRange();
    }

    /// <summary>The map being played.</summary>
    public class PlayedMap
    {
        public readonly AbilityRanges PlayerAbilityRanges = new AbilityRanges();
    }

    private PlayedMap current;

    public PlayedMap currentMap => current ??= new PlayedMap();
}
