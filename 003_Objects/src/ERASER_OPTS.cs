/// <summary>
/// The values of ERASER_OPTS that QuickSwapAccountUI.cs name.
/// </summary>
public enum ERASER_OPTS
{
    FILES
}
