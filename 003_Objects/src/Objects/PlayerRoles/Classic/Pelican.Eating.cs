using System;
using UnityEngine;

namespace Objects.PlayerRoles.Classic
{
    public partial class Pelican
    {
        /// <summary>The pelican's emergency button (its cooldown grows when it eats a justice).</summary>
        private UICooldownButton emergencyButton =>
            emergencyButtonInstance != null ? emergencyButtonInstance : emergencyButtonInstance = Handlers.GameHandlers.PlayerHandlers.UIButtonFactory.CreateCooldownButton("Pelican Emergency", "Emergency", null);
        private UICooldownButton emergencyButtonInstance;

        /// <summary>The roles the pelican ate (how many times it ate).</summary>
        public int RolesEaten { get; private set; }

        /// <summary>The pelican eats the role: what the eating does runs, then the pelican is fuller (its eat button cools down longer).</summary>
        private void OnEatRole(Action eat)
        {
            eat?.Invoke();
            RolesEaten++;
            eatButton.PassiveCoolDownMultiplier = Mathf.Max(-0.9f, eatButton.PassiveCoolDownMultiplier - 0.1f);
        }
    }
}
