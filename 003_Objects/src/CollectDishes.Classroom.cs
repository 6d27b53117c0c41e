using System;

/// <summary>The classroom the dish panel is shown in: its teacher, and the stealth mode it runs in.</summary>
public partial class CollectDishes
{
    /// <summary>The teacher the panel was opened from, when it belongs to one.</summary>
    public Teacher teacher;

    /// <summary>The panel's connection; while Enabled the panel runs in stealth mode.</summary>
    public StealthSocket socketManager = new StealthSocket();

    /// <summary>Whether the connection runs in stealth mode.</summary>
    [Serializable]
    public class StealthSocket
    {
        public bool Enabled;
    }
}
