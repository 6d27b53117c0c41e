/// <summary>
/// A PlayFab call's result: its data, or whether it failed and why.
/// </summary>
public class PlayFabResult<T>
{
    public T Data;
    public bool IsError;
    public string Message;
}
