using System;
using Managers.GameManagers;
using TMPro;
using UnityEngine;

namespace Handlers.GameHandlers.SpecialBehaviour
{
    /// <summary>
    /// The shuttle between the left and right docks: its landing state (0 in flight, 1 left, 2 right),
    /// the decontamination count while it travels, and the scene objects the shuttle panel moves.
    /// </summary>
    public class ShuttleMapFeature : MapFeature
    {
        [Serializable]
        public class ShuttleHud
        {
            public TMP_Text ShuttleDecontaminationTimerText;
            public GameObject ArrowsContainer;
        }

        [Header("Shuttle")]
        public ShuttleHud Hud = new ShuttleHud();
        public GameObject ShuttleDoor;
        public GameObject SkeldDeck;
        public Transform LeftLanding;
        public Transform RightLanding;

        public int LandingStatus { get; set; }
        public bool IsActive { get; set; }
        public bool IsLanded { get; set; }
        public bool IsCountingDown { get; set; }
        public float CurrentDecontaminationTime { get; set; }

        public override void OnFeatureEnable() => IsActive = true;

        public override void OnFeatureDisable() => IsActive = false;

        private void Update()
        {
            if (!IsCountingDown)
                return;

            CurrentDecontaminationTime += Time.deltaTime;
            if (Hud.ShuttleDecontaminationTimerText != null)
                Hud.ShuttleDecontaminationTimerText.text = Mathf.FloorToInt(CurrentDecontaminationTime).ToString();
        }
    }
}
