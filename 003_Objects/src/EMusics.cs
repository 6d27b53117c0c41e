/// <summary>
/// The values of EMusics that InvasionOfMutantDucks_IO.cs name.
/// </summary>
public enum EMusics
{
    Gameplay
}
