/// <summary>
/// The scene each map is played in.
/// </summary>
public static partial class Extensions
{
    public static string MapToScene(EMap map) => "GameScene_" + map;
}
