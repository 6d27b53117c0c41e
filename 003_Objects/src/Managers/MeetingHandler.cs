namespace Managers
{
    /// <summary>
    /// The meeting: whether the representatives' vote is open.
    /// </summary>
    public class MeetingHandler
    {
        public static MeetingHandler Instance { get; } = new MeetingHandler();

        public bool IsRepOpen { get; set; }
    }
}
