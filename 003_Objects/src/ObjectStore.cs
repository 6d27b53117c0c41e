/// <summary>
/// Where the game's long-lived services are found: the Steam manager (none in an offline session, when
/// Steam does not start) and the core object pools.
/// </summary>
public class ObjectStore
{
	public static ObjectStore Instance { get; } = new ObjectStore();

	public CoreObjectPoolingManager CoreObjectPoolingManager { get; } = new CoreObjectPoolingManager();

	public SteamManager SteamManager => SteamManager.Initialized ? StaticInstanceHandler<SteamManager>.Instance : null;
}
