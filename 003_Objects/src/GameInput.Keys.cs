using Objects.PlayerRoles.HootAndSeek;
using UnityEngine;

public partial class GameInput
{
    /// <summary>The keyboard key of each action key.</summary>
    public static KeyCode KeyFor(InputKeys key) => key == InputKeys.ActionSpecial1 ? KeyCode.Q : KeyCode.E;

    /// <summary>Whether the action key was let go this frame.</summary>
    public static bool GetKeyUp(InputKeys key) => Input.GetKeyUp(KeyFor(key));
}
