/// <summary>
/// The values of ELostItemStates that MallEvents.cs name.
/// </summary>
public enum ELostItemStates
{
    RECOGNIZED_Success
}
