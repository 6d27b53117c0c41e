using System;
using Newtonsoft.Json.Linq;

/// <summary>
/// The participants of the party's sessions on the game's cloud.
/// </summary>
public class Participants : AmazonCollection
{
	public Participants() : base("participants")
	{
	}

	/// <summary>Moves the participant (by uuid) to the session given.</summary>
	public void updateSessionId(JObject participant, Action<JObject, Exception> callback)
	{
		this.updateOne(new JObject(new JProperty("uuid", participant["uuid"])), new JObject(new JProperty("sessionId", participant["sessionId"])), callback);
	}
}
