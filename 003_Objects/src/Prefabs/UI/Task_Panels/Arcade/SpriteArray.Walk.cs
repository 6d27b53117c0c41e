namespace Prefabs.UI.Task_Panels.Arcade
{
    public partial class SpriteArray
    {
        /// <summary>The walk cycle, as indices into sprites.</summary>
        public int[] walkSprites = new int[0];
    }
}
