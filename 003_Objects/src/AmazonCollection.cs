using System;
using Handlers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

/// <summary>
/// A collection of the game's cloud data (the backend's "data/&lt;name&gt;" endpoints): one document
/// found, or updated, by a filter; the answer (or the error) comes back through the callback.
/// </summary>
public class AmazonCollection
{
	public readonly string name;

	public AmazonCollection(string _name)
	{
		this.name = _name;
	}

	public async void updateOne(JObject filter, JObject update, Action<JObject, Exception> callback = null)
	{
		await this.Send("updateOne", new JObject(new JProperty("filter", filter), new JProperty("update", update)), callback);
	}

	public async void findOne(JObject filter, Action<JObject, Exception> callback)
	{
		await this.Send("findOne", new JObject(new JProperty("filter", filter)), callback);
	}

	private async System.Threading.Tasks.Task Send(string operation, JObject body, Action<JObject, Exception> callback)
	{
		try
		{
			string answer = await VerificationHandler.I.Post("data/" + this.name + "/" + operation, body.ToString(Formatting.None));
			callback?.Invoke(string.IsNullOrWhiteSpace(answer) ? null : JObject.Parse(answer), null);
		}
		catch (Exception e)
		{
			callback?.Invoke(null, e);
		}
	}
}
