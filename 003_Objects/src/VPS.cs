using System.Collections.Generic;

/// <summary>
/// The station's persistent flags for the session (such as a meeting having been called): set with
/// State.Add and tested with State.Has.
/// </summary>
public static class VPS
{
    public const string HasCalledMeeting = nameof(HasCalledMeeting);
    public const string TriggeredCommandCenterPower = nameof(TriggeredCommandCenterPower);

    /// <summary>A set of flags.</summary>
    public class Flags
    {
        private readonly HashSet<string> set = new HashSet<string>();

        public bool Has(string flag) => set.Contains(flag);
        public void Add(string flag) => set.Add(flag);
        public void Remove(string flag) => set.Remove(flag);
        public void Clear() => set.Clear();
    }

    public static readonly Flags State = new Flags();
}
