namespace Objects;

/// <summary>
/// The HTTP method of a backend request.
/// </summary>
public enum RequestMethod
{
	GET,
	POST,
	PUT
}
