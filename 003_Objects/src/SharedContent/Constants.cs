/*
 * Holds shared game data on one static instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SharedContent
{
    /// <summary>The game's shared constants.</summary>
    public class Constants
    {
        /// <summary>
        /// AllSabotages is built once, when Current is created: every ESabotageType member except
        /// NONE, in declaration order.
        /// </summary>
        public static Constants Current { get; } = new Constants();

        /// <summary>Every sabotage there is.</summary>
        public readonly List<ESabotageType> AllSabotages = Enum.GetValues(typeof(ESabotageType)).Cast<ESabotageType>().Where(type => type != ESabotageType.NONE).ToList();
    }
}
