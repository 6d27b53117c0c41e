/// <summary>
/// The values of EAppTextType that MorphData.cs name.
/// </summary>
public enum EAppTextType
{
    GameText
}
