using System;

/// <summary>
/// A player's showcase: whose it is and the reward shown in it (its category and id).
/// </summary>
[Serializable]
public class ShowcaseData
{
	[Serializable]
	public class Patch
	{
		public string type;

		public string id;
	}

	public string uid;

	public Patch patch = new Patch();
}
