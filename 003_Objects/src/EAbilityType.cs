/// <summary>
/// The values of EAbilityType that Survivalist.cs, Undertaker.cs, Vigilante.cs name.
/// </summary>
public enum EAbilityType
{
    SurvivalistHide,
    UndertakerDrag,
    UndertakerDrop,
    None
}
