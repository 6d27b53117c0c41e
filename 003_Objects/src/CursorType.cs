/// <summary>
/// The values of CursorType that RemoveObjects_IO.cs, TicketBooth_IO.cs, WipeDown_IO.cs name.
/// </summary>
public enum CursorType
{
    Arrow,
    Outline
}
