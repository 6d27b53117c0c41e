using System;
using Objects;

/// <summary>The giftables the backend no longer has.</summary>
[Serializable]
public class NonExistingGiftables
{
    public GiftableInfo[] nonExistingGiftables = new GiftableInfo[0];
}
