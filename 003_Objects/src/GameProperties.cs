using UnityEngine;

/// <summary>
/// Scene-wide game data: the players and the port abilities with the visual of the active port.
/// </summary>
public class GameProperties : MonoBehaviour
{
    public ScriptablePlayer[] PlayerList;
    public ScriptablePort[] scriptablePorts;
    public ScriptablePort portVisual;
}
