using System;

namespace Objects;

/// <summary>
/// The signed-in user, and the properties the backend keeps of them.
/// </summary>
public partial class User
{
	/// <summary>
	/// The user's properties: the platform they play on.
	/// </summary>
	[Serializable]
	public class UserProperties
	{
		public string platform;
	}

	/// <summary>The signed-in user's record.</summary>
	public static User Instance { get; set; } = new User();

	/// <summary>The user's properties; null until loaded.</summary>
	public UserProperties properties;
}
