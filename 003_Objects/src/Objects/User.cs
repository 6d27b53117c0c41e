/*
 * A serializable record of a user's names, phone, registration and last activity, keyed by an id.
 */
using System;

namespace Objects;

[Serializable]
public partial class User
{
	public string DataRegistration;

	public string FirstName;

	public string FullName;

	public long LastActivity;

	public string LastName;

	public string NickName;

	public string Phone;

	public string UserID;
}
