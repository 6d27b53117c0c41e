public partial class Globals
{
    /// <summary>Whether the game runs in a VR headset (never on this machine's flat screen build).</summary>
    public static bool IN_VR { get; set; }
}
