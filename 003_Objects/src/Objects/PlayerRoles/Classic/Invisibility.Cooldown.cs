using System.Collections;
using UnityEngine;

namespace Objects.PlayerRoles.Classic
{
    public partial class Invisibility
    {
        /// <summary>The invisibility lasts the seconds given, then the button is ready again.</summary>
        private IEnumerator CooldownTimer(float seconds)
        {
            yield return new WaitForSeconds(seconds);
            state = MorphButtonState.READY;
        }
    }
}
