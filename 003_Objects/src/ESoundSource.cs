/// <summary>
/// The values of ESoundSource that GameplayMapManager.cs, MallEvents.cs name.
/// </summary>
public enum ESoundSource
{
    Music,
    Replace
}
