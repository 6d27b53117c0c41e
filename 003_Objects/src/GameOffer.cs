using System;
using System.Collections.Generic;
using Objects;

/// <summary>
/// A store offer as the store defines it: its type, its value and the free rewards it adds to its items.
/// </summary>
[Serializable]
public class GameOffer
{
	public OfferType offerTypeEnum;
	public int value;
	public List<frNFT> frNFTs = new List<frNFT>();
}
