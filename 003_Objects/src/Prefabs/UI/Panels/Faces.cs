namespace Prefabs.UI.Panels
{
    /// <summary>The faces (kinds) of the panels the left panel shows.</summary>
    public static class Faces
    {
        public enum PanelType
        {
            None,
            CuckooSmashEgg
        }
    }

    /// <summary>The left panel of the game UI, and which panel it shows.</summary>
    public class LeftPanelController
    {
        public Faces.PanelType activePanel = Faces.PanelType.None;
    }
}
