/*
 * Plays the emergency meeting button by setting an animator bool true for one second and then
 * false; as a coroutine, it advances only when run with StartCoroutine.
 */
using System.Collections;
using UnityEngine;

namespace Managers.GameManagers
{
    public partial class AnimationManager
    {
        public const string EMERGENCY_MEETING_PARAMETER = "EmergencyMeeting";
        public const float EMERGENCY_MEETING_ANIMATION_SECONDS = 1f;

        /// <summary>Plays the emergency button's press on the map's UI animator.</summary>
        public static IEnumerator PlayEmergencyMeetingButtonAnimation()
        {
            SetBool(EMERGENCY_MEETING_PARAMETER, true);
            yield return new WaitForSeconds(EMERGENCY_MEETING_ANIMATION_SECONDS);
            SetBool(EMERGENCY_MEETING_PARAMETER, false);
        }
    }
}
