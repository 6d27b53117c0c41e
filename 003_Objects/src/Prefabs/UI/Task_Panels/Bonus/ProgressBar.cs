using System;
using UnityEngine;

namespace Prefabs.UI.Task_Panels.Bonus
{
    /// <summary>The bonus round's progress bar (the one showing): it moves on a step as each of the player's own tasks comes up.</summary>
    public class ProgressBar : MonoBehaviour
    {
        /// <summary>The bar showing; none when no bar shows.</summary>
        public static ProgressBar Current { get; private set; }

        /// <summary>The step the bar is at.</summary>
        public int Step { get; private set; }

        /// <summary>Raised with the new step.</summary>
        public event Action<int> StepChanged;

        private void OnEnable() => Current = this;

        private void OnDisable()
        {
            if (Current == this) Current = null;
        }

        /// <summary>The player's own next task of the bonus came up: the bar moves on a step.</summary>
        public void BonusOnSelfTaskNext()
        {
            Step++;
            StepChanged?.Invoke(Step);
        }
    }
}
