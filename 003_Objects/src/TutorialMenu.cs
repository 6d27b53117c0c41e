using System;

/// <summary>The tutorial menu's filter settings: which roles, difficulties and maps (with their areas) it shows.</summary>
public static class TutorialMenu
{
    /// <summary>A map of the filter and the areas of it that are on.</summary>
    [Serializable]
    public class StageData
    {
        public int mapID;
        public int[] enabledAreas = Array.Empty<int>();
    }

    /// <summary>The filter's selections (empty: no filtering of that kind).</summary>
    [Serializable]
    public class MenuData
    {
        public int[] enabledMonsters = Array.Empty<int>();
        public int[] enabledDifficulties = Array.Empty<int>();
        public StageData[] enabledStages = Array.Empty<StageData>();
    }
}
