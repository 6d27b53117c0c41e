/// <summary>The emoji powerup: while it is active, players' names show a crown.</summary>
public static class EmojiPowerupHandler
{
    public static bool isEmojiPowerupActive;
}
