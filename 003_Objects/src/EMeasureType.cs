/// <summary>
/// The values of EMeasureType that AIControllerDummy.cs name.
/// </summary>
public enum EMeasureType
{
    AI
}
