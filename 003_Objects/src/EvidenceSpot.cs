using UnityEngine;

/// <summary>
/// A place of the card table a team's evidence can be found at; the win check marks it when evidence is there.
/// </summary>
public class EvidenceSpot : MonoBehaviour
{
	public bool hasEvidence;

	public bool hasEvidencePresent;
}
