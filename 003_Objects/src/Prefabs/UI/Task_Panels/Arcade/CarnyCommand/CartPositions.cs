/*
 * Three cart positions, Left, Middle and Right, numbered 0 to 2.
 */
namespace Prefabs.UI.Task_Panels.Arcade.CarnyCommand
{
	public enum CartPositions
    {
        Left,
        Middle,
        // Token: 0x04004974 RID: 18804
        Right
    }
}
