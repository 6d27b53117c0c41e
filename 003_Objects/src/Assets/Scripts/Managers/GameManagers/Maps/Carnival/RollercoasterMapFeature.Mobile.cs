using System;
using System.Collections.Generic;
using Managers;

namespace Assets.Scripts.Managers.GameManagers.Maps.Carnival
{
    /// <summary>
    /// The ride's hints to mobile players, what the last game left, and the states the ride's
    /// game is in (by kind).
    /// </summary>
    public partial class RollercoasterMapFeature
    {
        private readonly Dictionary<Type, object> states = new Dictionary<Type, object>();

        /// <summary>Whether the last game's participant won, and whether its optional objective was met.</summary>
        private bool previousParticipantWonTheGame;
        private bool previousOptionalObjectiveStatus;

        /// <summary>Shows a hint to a mobile player in the middle of the screen.</summary>
        private void MobileLogRoutine(string message) => UIManager.ShowCenterMessage(message);

        /// <summary>The state of the kind the ride is in (the kind's first value until one is set).</summary>
        public T GetState<T>() => states.TryGetValue(typeof(T), out object state) ? (T)state : default;

        public void SetState<T>(T state) => states[typeof(T)] = state;
    }
}
