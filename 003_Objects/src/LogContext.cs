/// <summary>
/// What a logged message is about; the logging manager tags each message with it.
/// </summary>
public enum LogContext
{
	General,
	Steam,
	Achievements
}
