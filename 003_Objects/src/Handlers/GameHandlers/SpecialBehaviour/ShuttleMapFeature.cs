using System;
using Managers.GameManagers;
using TMPro;
using UnityEngine;

namespace Handlers.GameHandlers.SpecialBehaviour
{
    /// <summary>
    /// The shuttle between the left and right docks: its landing state (0 in flight, 1 left, 2 right),
    /// the decontamination count while it travels (IsActive: in flight), and the scene objects the shuttle panel moves.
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

        /// <summary>The shuttle stops where it is.</summary>
        public override void OnFeatureDisable() => IsActive = false;

        /// <summary>The shuttle leaves its dock: in flight (the shuttle's panel carries the player in it), landed nowhere, the decontamination counting from zero.</summary>
        public void Send()
        {
            IsActive = true;
            IsLanded = false;
            LandingStatus = 0;
            CurrentDecontaminationTime = 0f;
            IsCountingDown = true;
        }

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
