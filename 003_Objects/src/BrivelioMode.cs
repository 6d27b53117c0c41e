/// <summary>
/// The values of BrivelioMode that MakeOrder_IO.cs name.
/// </summary>
public enum BrivelioMode
{
    Active
}
