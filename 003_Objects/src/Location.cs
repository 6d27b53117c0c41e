/// <summary>
/// A room of the mall, the key of its doors and of the back-end's room availability (MallPackage). No file of the
/// game names a room, so none is listed; the values come from the back-end's data.
/// </summary>
public enum Location
{
}
