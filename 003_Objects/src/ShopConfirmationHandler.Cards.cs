using System;

public partial class ShopConfirmationHandler
{
    /// <summary>Raised when another card is selected.</summary>
    public event Action<OfferCardHandler> CardChanged;

    /// <summary>A card was selected: it becomes the selected card and the offer's buttons follow it.</summary>
    public void OnCardChange(OfferCardHandler card)
    {
        selectedCard = card;
        CardChanged?.Invoke(card);
    }
}
