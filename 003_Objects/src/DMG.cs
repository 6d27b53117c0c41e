using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An objective a mode's tutorial shows: its title and description (translation keys).
/// </summary>
[Serializable]
public class ObjectiveSpec
{
    public string title;
    public string description;
}

/// <summary>
/// The game's design data: each mode's objectives, and the object the menu last selected.
/// </summary>
public static partial class DMG
{
    /// <summary>
    /// A mode's design data.
    /// </summary>
    public class ModeSpec
    {
        public List<ObjectiveSpec> objectives = new List<ObjectiveSpec>();
    }

    /// <summary>
    /// The design data sets.
    /// </summary>
    public partial class DataSets
    {
        /// <summary>The modes' data, by mode (made on first use).</summary>
        public readonly ModeTable Modes = new ModeTable();

        public GameObject LastSelecetedGameObject;
    }

    /// <summary>
    /// The modes' data, by mode; a mode not set yet has no objectives.
    /// </summary>
    public class ModeTable
    {
        private readonly Dictionary<EGameMode, ModeSpec> modes = new Dictionary<EGameMode, ModeSpec>();

        public ModeSpec this[EGameMode mode]
        {
            get
            {
                if (!modes.TryGetValue(mode, out var spec))
                    modes[mode] = spec = new ModeSpec();
                return spec;
            }
            set => modes[mode] = value;
        }
    }

    public static readonly DataSets Sets = new DataSets();
}
