/// <summary>
/// The values of EPingSize that DuelingDodo.cs name.
/// </summary>
public enum EPingSize
{
    Normal
}
