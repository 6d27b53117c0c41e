namespace Objects.UI
{
    /// <summary>The colour of a map room; a player's task component selects one to target rooms of it.</summary>
    public enum RoomColours
    {
        NONE,
        PURPLE,
        GREY,
        RED,
        BLUE,
        GREEN,
        YELLOW
    }
}
