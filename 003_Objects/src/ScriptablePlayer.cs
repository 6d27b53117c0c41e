using UnityEngine;

/// <summary>
/// A player entry of GameProperties.PlayerList; timeScale scales its doubled cooldowns.
/// </summary>
public class ScriptablePlayer : ScriptableObject
{
    public int userId;
    public float timeScale = 1f;
}
