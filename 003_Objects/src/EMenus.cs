/// <summary>
/// The values of EMenus that AIController.cs name.
/// </summary>
public enum EMenus
{
    BOARD
}
