/*
 * Handles Bloodhaven map events that arrive as object arrays whose payload starts at index 1,
 * casting each slot to its expected type and applying it. The candle events light or put out every
 * candle in the list they carry. The night cosmetics event unpacks a view pool and clothing
 * choices and passes them to HandleCosmetic.
 */
namespace Managers.GameManagers;

using Assets.Scripts.Managers.ConnectionManagers;
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.GameHandlers.SpecialBehaviour;
using Handlers.PrefabAttachedHandlers;
using Objects;
using Photon.Pun;
using Random = UnityEngine.Random;

public partial class BloodhavenEvents: MapEvents<BloodhavenManager, EBloodhavenEvent>
{
    [System.Reflection.ObfuscationAttribute(Exclude = false)]
    [Beebyte.Obfuscator.ReplaceLiteralsWithNameAttribute]
    private void BloodhavenMapEvent_Candle_On(object[] _eventData)
    {
        // A wrong type in slot 1 throws InvalidCastException, and an empty array changes no
        // candle.
        var candles = (CandleMapFeature[])_eventData[1];
        for (var i = 0; i < candles.Length; i++)
        {
            candles[i].Ignite();
        }
    }

    [System.Reflection.ObfuscationAttribute(Exclude = false)]
    [Beebyte.Obfuscator.ReplaceLiteralsWithNameAttribute]
    private void BloodhavenMapEvent_Candle_Off(object[] _eventData)
    {
        var candles = (CandleMapFeature[])_eventData[1];
        for (var i = 0; i < candles.Length; i++)
        {
            candles[i].Quench();
        }
    }

    [System.Reflection.ObfuscationAttribute(Exclude = false)]
    [Beebyte.Obfuscator.ReplaceLiteralsWithNameAttribute]
    public void BloodhavenMapEvent_Cosmetic_ChangeNightCosmetics(object[] _eventData)
    {
        // Slots 1 to 5 must hold, in order, the view pool, hex clothing, crow clothing,
        // replication mode and parceled cosmetics, and each cast throws on a mismatch.
        var viewEntityPool = (PhotonView[])_eventData[1];
        var hexClothing = (ClothingData)_eventData[2];
        var crowClothing = (ClothingData)_eventData[3];
        var replication = (ECrowClothingReplication)_eventData[4];
        var parceled = (BloodhavenParceledCosmetics)_eventData[5];

        HandleCosmetic(viewEntityPool, hexClothing, crowClothing, replication, parceled);
    }
}
