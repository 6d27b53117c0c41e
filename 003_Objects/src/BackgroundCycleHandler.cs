/// <summary>
/// Adds no members, so all behaviour comes from CycleSettingHandler.
/// </summary>
public partial class BackgroundCycleHandler : CycleSettingHandler
{
}
