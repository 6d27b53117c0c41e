/// <summary>
/// A call to the game's backend: its endpoint, HTTP method, whether it needs the player signed in,
/// and the body sent (as JSON).
/// </summary>
public class RequestData
{
	public string endpoint;

	public string method;

	public bool requiresAuth;

	public object body;
}
