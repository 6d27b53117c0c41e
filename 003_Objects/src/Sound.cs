/// <summary>
/// The sounds played by name: each plays the clip of its name.
/// </summary>
public enum Sound
{
    RevolutionTorch,
    RevulotionFire,
    ShowFriendsList
}
