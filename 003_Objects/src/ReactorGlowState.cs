/// <summary>The glow of the map's reactor, by the time of day it shows.</summary>
public enum ReactorGlowState
{
    Day,
    Night,
    Evening
}
