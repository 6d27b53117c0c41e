/// <summary>
/// The scene each map is played in.
/// </summary>
public static class Extensions
{
    public static string MapToScene(EMap map) => "GameScene_" + map;
}
