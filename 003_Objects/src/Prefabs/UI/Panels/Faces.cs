namespace Prefabs.UI.Panels
{
    /// <summary>The faces (kinds) of the panels the left panel shows.</summary>
    public static class Faces
    {
        public enum PanelType
        {
            None,
            CuckooSmashEgg,
            FixStabilizeReactorNorth,
            FixStabilizeReactorSouth
        }
    }

    /// <summary>The left panel of the game UI, and which panel it shows.</summary>
    public class LeftPanelController
    {
        public Faces.PanelType activePanel = Faces.PanelType.None;
    }
}
