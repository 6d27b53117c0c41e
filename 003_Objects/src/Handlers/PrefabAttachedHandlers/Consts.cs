namespace Handlers.PrefabAttachedHandlers
{
    /// <summary>
    /// Fixed values of the price labels.
    /// </summary>
    public static class Consts
    {
        /// <summary>The share of the full price paid while the battle pass is on sale.</summary>
        public const float battlePassSaleMultiplier = 0.5f;
    }
}
