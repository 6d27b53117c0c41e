/// <summary>
/// The values of ENetworkingMode that MapSelectionHandler.cs, SceneTransitionHandler.cs name.
/// </summary>
public enum ENetworkingMode
{
    Local,
    Steam
}
