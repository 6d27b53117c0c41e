using UnityEngine;

public partial class ShopConfirmationHandler
{
    /// <summary>The canvas the confirmation is drawn on; null when it has none of its own.</summary>
    public Canvas Canvas => GetComponent<Canvas>();
}
