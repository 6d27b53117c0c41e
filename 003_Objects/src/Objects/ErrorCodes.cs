namespace Objects;

/// <summary>
/// The account backend's error codes.
/// </summary>
public enum ErrorCodes
{
	NOT_REGISTERED
}
