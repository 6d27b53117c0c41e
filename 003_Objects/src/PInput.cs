/// <summary>The player's input actions, by map.</summary>
public static class PInput
{
    /// <summary>The actions of the gameplay map.</summary>
    public enum GameplayActions
    {
        Move,
        Use,
        Back
    }
}
