using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Draws the card table: a frame per seat, and the stashes.
/// </summary>
public class CardGameGraphics : MonoBehaviour
{
	public static CardGameGraphics ins => StaticInstanceHandler<CardGameGraphics>.Instance;

	[SerializeField]
	private CardGamePlayerFrame framePrefab;

	[SerializeField]
	private Transform stashParent;

	private readonly List<CardGamePlayerFrame> frames = new List<CardGamePlayerFrame>();

	/// <summary>One frame per seat, made from the frame prefab (or reused), each set on its seat.</summary>
	public CardGamePlayerFrame[] SetupPlayerFrames(IEnumerable<CardGamePlayer> players)
	{
		List<CardGamePlayer> seats = players.ToList();
		while (this.frames.Count < seats.Count)
		{
			this.frames.Add(this.framePrefab != null ? Instantiate(this.framePrefab, this.transform) : new GameObject("CardGamePlayerFrame").AddComponent<CardGamePlayerFrame>());
		}
		for (int i = 0; i < this.frames.Count; i++)
		{
			this.frames[i].gameObject.SetActive(i < seats.Count);
			if (i < seats.Count)
			{
				this.frames[i].SetPlayer(seats[i].playerId);
				seats[i].playerFrame = this.frames[i];
			}
		}
		return this.frames.Take(seats.Count).ToArray();
	}

	/// <summary>Empties the drawn stashes.</summary>
	public void ResetStashes()
	{
		if (this.stashParent == null)
		{
			return;
		}
		foreach (Transform card in this.stashParent)
		{
			Destroy(card.gameObject);
		}
	}
}
