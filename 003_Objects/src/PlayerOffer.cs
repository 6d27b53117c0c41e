/*
 * Serializable offer record with an id, an offer lookup id and an offer type id.
 */
using System;

[Serializable]
public class PlayerOffer
{
	public PlayerOffer()
	{
	}

	public string id;

	public string offerLookupId;

	public string offerTypeId;
}
