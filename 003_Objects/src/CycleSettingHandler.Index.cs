/// <summary>
/// The option shown, by its number.
/// </summary>
public partial class CycleSettingHandler
{
    public int currentIndex => internalState;
}
