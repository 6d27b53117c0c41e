using System;
using System.Collections.Generic;

/// <summary>
/// The maps by their ids, each with its bubbles (the entries the menus offer it under): whether a
/// bubble can be picked, and its name.
/// </summary>
public class EMapsData : RaldeTra
{
    [Serializable]
    public class MapBubbleEntry
    {
        public bool interactable;
        public TranslationItem mapName;
    }

    [Serializable]
    public class EMapEntry
    {
        public EMap map;
        public List<MapBubbleEntry> mapBubbles = new List<MapBubbleEntry>();
    }

    public List<EMapEntry> eMaps = new List<EMapEntry>();
}
