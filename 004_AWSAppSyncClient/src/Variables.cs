/*
 * Has no members, so Json.NET serializes an instance as an empty object.
 */
namespace AWS.AppSync.Client
{
	public class Variables
	{
				public Variables()
		{
		}
	}
}
