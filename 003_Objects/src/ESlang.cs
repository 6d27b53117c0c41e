/// <summary>
/// The values of ESlang that SandboxSettingHandler.cs name.
/// </summary>
public enum ESlang
{
    random_stuff,
    default_,
    custom_bodies,
    custom_skin,
    custom_accessories
}
