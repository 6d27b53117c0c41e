using System.Collections.Generic;

/// <summary>
/// The card game's status at a moment: the evidence found and the events recorded.
/// </summary>
public class StatusReport
{
	public List<AmazonEvidence> evidence = new List<AmazonEvidence>();

	public List<string> events = new List<string>();
}
