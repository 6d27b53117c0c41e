/// <summary>
/// The event the lobby is playing: the challenge a race runs.
/// </summary>
public static class EventVelnodexData
{
    public class ChallengeDescriptor
    {
        public string ChallengeName;
        public string ChallengeDifficulty;
    }

    public static ChallengeDescriptor CurrentChallengeDescriptor = new ChallengeDescriptor();
}
