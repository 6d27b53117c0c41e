using Photon.Pun;

/// <summary>
/// Turning the torch on and off (also from the network), and the fix panel's mover.
/// </summary>
public partial class MayanTorch
{
    /// <summary>The mover of the torch's fix panel.</summary>
    public PanelMove panelMove;

    /// <summary>Lights the torch (ghost: the local player is dead and sees it lit alone).</summary>
    public void TurnOn(bool ghost) => Light();

    /// <summary>Puts the torch out.</summary>
    public void TurnOff(bool ghost) => Extinguish();

    /// <summary>Another player lit the torch.</summary>
    [PunRPC]
    public void TurnOnTorch(int viewId, bool ghost) => Light(true);
}
