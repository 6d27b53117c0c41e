using System.Collections.Generic;
using ExitGames.Client.Photon;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

namespace Managers.GameManagers
{
    /// <summary>
    /// Computes shared timers from PhotonNetwork.Time against timestamps in milliseconds, so every
    /// client gets matching values.
    /// </summary>
    public class TimerManager : MonoBehaviour
    {
        public TimersInfo timerInfo;

        private float exploreModeTimeElapsed;
        
        /// <summary>
        /// Initializes the object with default time
        /// </summary>
        public void Initialize()
        {
            // Only the master creates the defaults; other clients keep whatever timerInfo they
            // already had.
            if (PhotonNetwork.IsMasterClient)
                timerInfo = TimersInfo.Default();
        }

        /// <summary>
        /// Initializes the object the time based on offsets
        /// </summary>
        public void InitializeLateJoin()
        {
            if (PhotonNetwork.IsMasterClient)
                timerInfo = new TimersInfo(PhotonNetwork.Time);
            else
            {
                object property = new ();
                // Read from the room properties; if the key is missing, property stays a plain
                // object and the map stays empty.
                if (PhotonNetwork.CurrentRoom.CustomProperties.TryGetValue(ENetworkingEvents.TimersEvent.Format(), out var timers)) property = (Hashtable)timers;
                
                Dictionary<string, TimerInfo> infos = new Dictionary<string, TimerInfo>();

                if (property is Hashtable hashtable)
                {
                    foreach ((object key, object value) in hashtable)
                    {
                        if (value == null) continue;
                        
                        // Each entry is a Hashtable keyed 0 to 2; the casts throw if the types
                        // differ.
                        Hashtable hash = (Hashtable)value;
                        infos.Add((string)key, new TimerInfo((double)hash[0], (float)hash[1], (float)hash[2])); // TIMESTAMP, PAUSED TIME ELAPSED, SERVER OFFSET
                    }
                }

                UpdateTimerInfo(infos);

                timerInfo = new TimersInfo(infos);
            }
        }

        private void Update()
        {
            // Local frame time only, not synchronised across clients, and it is never reset here.
            exploreModeTimeElapsed += Time.deltaTime;
        }

        /// <summary>
        /// Gets the elapsed Unity time in seconds
        /// </summary>
        /// <returns>The elapsed Unity time in seconds</returns>
        public float GetTimeElapsed()
        {
            // Room time in ms minus the start in ms, then /1000: with room time 120 s and start
            // 100000 ms, the result is 20 s.
            return (float)((PhotonNetwork.Time * 1000 - timerInfo.timers[ETimerName.UNITY_TIMER].GetUnpausedStartTimestamp()) / 1000f);
        }
        
        /// <summary>
        /// Gets the time elapsed since the exploring timer started
        /// </summary>
        /// <returns>The elapsed exploring time in seconds</returns>
        public float GetExploreModeTimeElapsed()
        {
            return exploreModeTimeElapsed;
        }

        /// <summary>
        /// Gets the elapsed gameplay time in seconds
        /// </summary>
        /// <returns>The elapsed gameplay time in seconds</returns>
        public float GetGameplayTimeElapsed()
        {
            return (float)((PhotonNetwork.Time * 1000 - timerInfo.timers[ETimerName.GAMEPLAY_ELAPSED_TIME].GetUnpausedStartTimestamp()) / 1000f);
        }

        /// <summary>
        /// Gets the elapsed lobby time in seconds
        /// </summary>
        /// <returns>The elapsed lobby time in seconds</returns>
        public float GetLobbyTimeElapsed()
        {
            return (float)(PhotonNetwork.Time * 1000 - timerInfo.timers[ETimerName.LOBBY_TIMER].GetUnpausedStartTimestamp()) / 1000f;
        }

        /// <summary>
        /// Gets the elapsed universal time in seconds
        /// </summary>
        /// <returns>The elapsed universal time in seconds</returns>
        public float GetDayNightTimeElapsed()
        {
            return (float)(PhotonNetwork.Time * 1000 - timerInfo.timers[ETimerName.UNIVERSAL_TIME].GetUnpausedStartTimestamp()) / 1000f;
        }

        /// <summary>
        /// Gets the elapsed time since last sabotage was triggered
        /// </summary>
        /// <returns>The elapsed time since last sabotage was triggered</returns>
        public float GetTimeFromLastSabotage()
        {
            return (float)(PhotonNetwork.Time * 1000 - timerInfo.timers[ETimerName.LAST_SABOTAGE_TIME].GetUnpausedStartTimestamp()) / 1000f;
        }  
        
        /// <summary>
        /// Gets the elapsed time since last sabotage was triggered
        /// </summary>
        /// <returns>The elapsed time since last sabotage was triggered</returns>
        public float GetTimeFromLastDoorSabotage()
        {
            return (float)(PhotonNetwork.Time * 1000 - timerInfo.timers[ETimerName.LAST_DOOR_SABOTAGE_TIME].GetUnpausedStartTimestamp()) / 1000f;
        }    
        
        /// <summary>
        /// Gets the elapsed time since last sabotage was triggered
        /// </summary>
        /// <returns>The elapsed time since last sabotage was triggered</returns>
        public float GetTimeFromLastNonDoorSabotage()
        {
            return (float)(PhotonNetwork.Time * 1000 - timerInfo.timers[ETimerName.LAST_NON_DOOR_SABOTAGE_TIME].GetUnpausedStartTimestamp()) / 1000f;
        } 
        
        /// <summary>
        /// Gets the elapsed time since last sabotage was triggered
        /// </summary>
        /// <returns>The elapsed time since last sabotage was triggered</returns>
        public float GetTimeFromLastSacrificeSabotage()
        {
            return (float)(PhotonNetwork.Time * 1000 - timerInfo.timers[ETimerName.LAST_SACRIFICE_SABOTAGE_TIME].GetUnpausedStartTimestamp()) / 1000f;
        }  
        
        /// <summary>
        /// Gets the opening time left
        /// </summary>
        /// <returns>The opening time left</returns>
        public float GetOpeningTimeLeft()
        {
            // Time left = the timer's offset from gamemode start in whole seconds minus the
            // seconds elapsed since it. With an offset of 30 s and 12 s elapsed, 18 s are left. It
            // can go negative.
            return (float)(GetIntervalInSeconds(timerInfo.timers[ETimerName.MEETING_OPENING_COUNTDOWN_END_TIME].GetUnpausedStartTimestamp()) -
                           (PhotonNetwork.Time * 1000 - timerInfo.timers[ETimerName.MEETING_OPENING_COUNTDOWN_END_TIME].GetUnpausedStartTimestamp()) / 1000f);
        }

        /// <summary>
        /// Gets the discussion time left
        /// </summary>
        /// <returns>The discussion time left</returns>
        public float GetDiscussionTimeLeft()
        {
            return (float)(GetIntervalInSeconds(timerInfo.timers[ETimerName.MEETING_DISCUSSION_END_TIME].GetUnpausedStartTimestamp()) -
                           (PhotonNetwork.Time * 1000 - timerInfo.timers[ETimerName.MEETING_DISCUSSION_END_TIME].GetUnpausedStartTimestamp()) / 1000f);
        }

        /// <summary>
        /// Gets the voting time left
        /// </summary>
        /// <returns>The voting time left</returns>
        public float GetVotingTimeLeft()
        {
            return (float)(GetIntervalInSeconds(timerInfo.timers[ETimerName.MEETING_VOTING_END_TIME].GetUnpausedStartTimestamp()) -
                           (PhotonNetwork.Time * 1000 - timerInfo.timers[ETimerName.MEETING_VOTING_END_TIME].GetUnpausedStartTimestamp()) / 1000f);
        }
        
        /// <summary>
        /// Gets the falcon countdown
        /// </summary>
        public float GetFalconCountdownLeft()
        {
            double current = GetIntervalInSeconds(timerInfo.timers[ETimerName.FALCON_COOLDOWN_END_TIME].GetUnpausedStartTimestamp()) -
                    (PhotonNetwork.Time * 1000 - timerInfo.timers[ETimerName.FALCON_COOLDOWN_END_TIME].GetUnpausedStartTimestamp()) / 1000f;

            // Clamped at zero, unlike the meeting countdowns.
            return (float)(current > 0 ? current : 0);
        }
        
        /// <summary>
        /// Gets the survivalist countdown
        /// </summary>
        public float GetSurvivalistCountdownLeft()
        {
            double current = GetIntervalInSeconds(timerInfo.timers[ETimerName.SURVIVALIST_COOLDOWN_END_TIME].GetUnpausedStartTimestamp()) -
                    (PhotonNetwork.Time * 1000 - timerInfo.timers[ETimerName.SURVIVALIST_COOLDOWN_END_TIME].GetUnpausedStartTimestamp()) / 1000f;

            return (float)(current > 0 ? current : 0);
        }
        
        /// <summary>
        /// Gets the ravens countdown
        /// </summary>
        public float GetRavenCountdownLeft()
        {
            double current = GetIntervalInSeconds(timerInfo.timers[ETimerName.RAVEN_COOLDOWN_END_TIME].GetUnpausedStartTimestamp()) -
                    (PhotonNetwork.Time * 1000 - timerInfo.timers[ETimerName.RAVEN_COOLDOWN_END_TIME].GetUnpausedStartTimestamp()) / 1000f;

            return (float)(current > 0 ? current : 0);
        }
        
        /// <summary>
        /// Gets the hawk countdown
        /// </summary>
        public float GetHawkCountdownLeft()
        {
            double current = GetIntervalInSeconds(timerInfo.timers[ETimerName.HAWK_COOLDOWN_END_TIME].GetUnpausedStartTimestamp()) -
                    (PhotonNetwork.Time * 1000 - timerInfo.timers[ETimerName.HAWK_COOLDOWN_END_TIME].GetUnpausedStartTimestamp()) / 1000f;

            return (float)(current > 0 ? current : 0);
        }

        /// <summary>
        /// Gets the cuckoo countdown
        /// </summary>
        public float GetCuckooCountdownLeft()
        {
            double current = GetIntervalInSeconds(timerInfo.timers[ETimerName.CUCKOO_COOLDOWN_END_TIME].GetUnpausedStartTimestamp()) -
                    (PhotonNetwork.Time * 1000 -
                     timerInfo.timers[ETimerName.CUCKOO_COOLDOWN_END_TIME].GetUnpausedStartTimestamp()) / 1000f;

            return (float)(current > 0 ? current : 0);
        }

        /// <summary>
        /// Gets the elapsed time since last sabotage was triggered
        /// </summary>
        /// <returns>The elapsed time since last sabotage was triggered</returns>
        public float GetTimeFromLastLocustSabotage()
        {
            return (float)(PhotonNetwork.Time * 1000 - timerInfo.timers[ETimerName.LAST_LOCUST_SABOTAGE_TIME].GetUnpausedStartTimestamp()) / 1000f;
        }   
        
        /// <summary>
        /// Gets the elapsed time since last sabotage was triggered
        /// </summary>
        /// <returns>The elapsed time since last sabotage was triggered</returns>
        public float GetTimeFromLastHNSMoveSpeed()
        {
            return (float)(PhotonNetwork.Time * 1000 - timerInfo.timers[ETimerName.LAST_HNS_MOVEMENT_TIME].GetUnpausedStartTimestamp()) / 1000f;
        }  
        
        /// <summary>
        /// Gets the elapsed time since last sabotage was triggered
        /// </summary>
        /// <returns>The elapsed time since last sabotage was triggered</returns>
        public float GetTimeFromLastHNSReroll()
        {
            return (float)(PhotonNetwork.Time * 1000 - timerInfo.timers[ETimerName.LAST_HNS_REROLL_TIME].GetUnpausedStartTimestamp()) / 1000f;
        } 

        /// <summary>
        /// Gets the interval in seconds from the start timestamp
        /// </summary>
        /// <param name="startTimeInSeconds"></param>
        /// <returns>The interval in seconds</returns>
        private long GetIntervalInSeconds(long startTimeInSeconds)
        {
            // Integer division, so the fraction is cut off: 45999 ms gives 45 s.
            return (startTimeInSeconds - timerInfo.timers[ETimerName.GAMEMODE_START_TIME].GetUnpausedStartTimestamp()) / 1000L;
        }

        /// <summary>
        /// Updates the timer server since late join
        /// </summary>
        /// <param name="info">The new timers info</param>
        private void UpdateTimerInfo(Dictionary<string, TimerInfo> info)
        {
        }

        /// <summary>Runs a routine on the timers' object, so it outlives the caller's own disabling.</summary>
        public Coroutine AddCoroutine(System.Collections.IEnumerator routine) => StartCoroutine(routine);

        public void RemoveCoroutine(Coroutine coroutine) => StopCoroutine(coroutine);
    }
}
