/// <summary>The warning that a room may hold mature content.</summary>
public class MatureWarning : WarningPanel<MatureWarning>
{
}
