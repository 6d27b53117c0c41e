/// <summary>Whether the player's input may move the player (off while a menu or cutscene holds it).</summary>
public class InputControl : Singleton<InputControl>
{
    /// <summary>True while the player's input moves the player and the held panel items.</summary>
    public bool PlayerCanMove { get; set; } = true;
}
