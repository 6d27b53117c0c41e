/*
 * Tracks whether a map candle is lit and shows or hides its flame object to match; enabling the
 * feature ignites it and disabling quenches it, both through SetLit.
 */
using Managers.GameManagers;
using UnityEngine;

namespace Handlers.GameHandlers.SpecialBehaviour
{
    /// <summary>A candle of the map: lit (its flame shows) or quenched.</summary>
    public class CandleMapFeature : MapFeature
    {
        [Header("Candle")]
        [SerializeField] private GameObject flame;

        public bool IsLit { get; private set; }

        public void Ignite() => SetLit(true);

        public void Quench() => SetLit(false);

        public override void OnFeatureEnable() => Ignite();

        public override void OnFeatureDisable() => Quench();

        private void SetLit(bool lit)
        {
            IsLit = lit;
            // With no flame assigned, IsLit still changes.
            if (flame != null)
                flame.SetActive(lit);
        }
    }
}
