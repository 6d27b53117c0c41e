/// <summary>The warning that a room is public.</summary>
public class PublicGameWarning : WarningPanel<PublicGameWarning>
{
}
