using System;
using Newtonsoft.Json.Linq;

namespace Objects;

/// <summary>
/// The player's record as the game's cloud keeps it: its ids, and its updates there.
/// </summary>
public partial class User
{
	/// <summary>The player's id on the cloud, and the record's own id.</summary>
	public string uuid;

	public string _id;

	/// <summary>Updates the cloud's player record the filter finds.</summary>
	public void updateOne(JObject filter, JObject update, Action<JObject, Exception> callback = null) => AmazonClient.Instance.Users.updateOne(filter, update, callback);

	public void findOne(JObject filter, Action<JObject, Exception> callback) => AmazonClient.Instance.Users.findOne(filter, callback);
}
