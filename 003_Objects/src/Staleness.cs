/// <summary>How old a reward's unlockable is: fresh (this week), medium (up to three weeks) or old.</summary>
public enum Staleness
{
    fresh,
    medium,
    old
}
