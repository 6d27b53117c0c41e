/// <summary>
/// The values of ECurrencyType that CurrencyCostPrefabHandler.cs, MapSoundHandler.cs name.
/// </summary>
public enum ECurrencyType
{
    EvidenceCandle,
    HMSCandlePortion,
    WaxVial,
    Mushroom,
    MagicBeans,
    ImpCollect,
    Currency,
    Token
}
