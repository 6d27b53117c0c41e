namespace Objects;

/// <summary>
/// The account side of the profile: the sign-in email, whether it is verified, and the backend's
/// token for the user.
/// </summary>
public partial class User
{
	public string Email;

	public bool VerifiedEmailStatus;

	public string UserToken;
}
