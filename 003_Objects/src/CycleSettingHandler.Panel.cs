using System.Collections.Generic;
using TMPro;
using UnityEngine.UI;

/// <summary>The cycle as the room's settings panel shows it: its entries' grid elements, its names and labels.</summary>
public partial class CycleSettingHandler
{
    /// <summary>An entry of the cycle, and its place on the navigation grid.</summary>
    [System.Serializable]
    public class CycleEntry
    {
        public GamepadNavigationGridElement gridElement;
    }

    public List<CycleEntry> data = new List<CycleEntry>();
    public Selectable defaultInput;
    public TMP_Text displayHandler;
    public TMP_Text clickableLabel;
    public string[] strCollection = new string[0];
}
