/// <summary>The input menu's settings: the style the gamepad glyphs are drawn in.</summary>
public class InputMenuController
{
    public enum VisualControlStyle
    {
        XBOX,
        PLAYSTATION,
        SWITCH
    }
}
