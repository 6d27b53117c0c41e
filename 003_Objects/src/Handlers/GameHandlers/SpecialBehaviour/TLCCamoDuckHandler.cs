/*
 * Hides enemy players listed as TLC camo ducks from the local player unless they are near the
 * camera centre, using the Hidden_TLC_Camo_Player indicator state. StartGame adds the TLCCamo
 * layer to the camera event mask, enables camo on the local player and subscribes to deaths. The
 * owner must then call FixedUpdate each fixed step so range crossings are checked.
 * SetEnemyTLCCamoDucks replaces the tracked list by player id, deaths remove entries, and EndGame
 * or Dispose reveals everyone and unsubscribes.
 */
using System;
using System.Collections.Generic;
using Handlers.GameHandlers.PlayerHandlers;
using Managers;
using Managers.GameManagers;
using UnityEngine;

namespace Handlers.GameHandlers.SpecialBehaviour
{
    public class TLCCamoDuckHandler : IDisposable
    {
		/// <summary>
		/// Also the range check's base: the limit is INVISIBLE_RADIUS / 100 times the camera
		/// Size(); a Size() of 200 gives a limit of 7.
		/// </summary>
		public const float INVISIBLE_RADIUS = 3.5f;
		public const float CAMO_DUCK_INDICATOR_Y_OFFSET = 0.4f;
		public const float CAMO_DUCK_INDICATOR_ALPHA = 0.25f;
		public const float CAMO_DUCK_INDICATOR_FADE_IN_DURATION = 0.5f;
		public const float CAMO_DUCK_INDICATOR_FADE_OUT_DURATION = 1.2f;

        /// <summary>
        /// Set to null by Dispose; the range check and EndGame test for that.
        /// </summary>
        List<TLCCamoDuckInstance> enemyCamoDucks;
        Vector2 playerOffset;

        public TLCCamoDuckHandler()
        {
            
            enemyCamoDucks = new List<TLCCamoDuckInstance>();
            playerOffset = Vector2.up * CAMO_DUCK_INDICATOR_Y_OFFSET;
        }

        public void Dispose()
        {
            // Reveals every tracked player before dropping the list so none stays hidden.
            PlayableEntity.OnDeathEvent -= OnPlayerDeath;

            foreach (TLCCamoDuckInstance TLCCamoDuck in enemyCamoDucks)
            {
                TLCCamoDuck.controllerRef.GetEntity<PlayableEntity>().TryRemoveSpecificIndicatorState(SpecificIndicatorStateType.Hidden_TLC_Camo_Player);
            }   

            enemyCamoDucks = null;
        }

        public void StartGame()
        {
            // ORing in the TLCCamo bit adds that layer to the camera's event mask without dropping
            // others.
            MonoBehaviourHelper.GetCamera().eventMask = MonoBehaviourHelper.GetCamera().eventMask | (1 << ManagementRef.Layers.GameLayers.TLCCamo);

            CollisionBox box = new CollisionBox(Vector2.zero, new Vector2(INVISIBLE_RADIUS, INVISIBLE_RADIUS), LayerMask.NameToLayer("Unit"));
            box.layersToIgnore = ~(1 << MonoBehaviourHelper.GetManagers().Layers.GameLayers.TLCCamo);

            MonoBehaviourHelper.GetPlayerManager().GetMyPlayer().SetEnableTLCCamo(true);

            PlayableEntity.OnDeathEvent += OnPlayerDeath;
        }

        public void FixedUpdate()
        {
            CheckTLCCamoDuckInRange();
        }

        public void EndGame()
        {
			// ORing with -1 sets every bit, so afterwards the mask includes all layers.
			MonoBehaviourHelper.GetCamera().eventMask = MonoBehaviourHelper.GetCamera().eventMask | -1;
            
            if (enemyCamoDucks != null)
                MakeAllTLCCamoDucksVisible();
            
            MonoBehaviourHelper.GetPlayerManager().GetMyPlayer().SetEnableTLCCamo(false);

            PlayableEntity.OnDeathEvent -= OnPlayerDeath;
        }

        #region Map Features
        /* ------------------------------------------------------------- 
         * check ducks in range at fixed update
         * ------------------------------------------------------------- */
        void CheckTLCCamoDuckInRange()
        {
            if (enemyCamoDucks != null)
            {
                for (int i = 0; i < enemyCamoDucks.Count; i++)
                {
                    TLCCamoDuckInstance camoDuck = enemyCamoDucks[i];
                    // Equals(null) also catches Unity objects that were destroyed but are still
                    // referenced.
                    if (camoDuck != null && camoDuck.controllerRef != null && !camoDuck.controllerRef.Equals(null))
                    {
                        float distance = (camoDuck.controllerRef.GetEntity<PlayableEntity>().GetTransform().position - MonoBehaviourHelper.GetCamera().WorldCenter()).magnitude;
                        // Worked limit: with Size() of 100, players more than 3.5 units from the
                        // camera centre get hidden.
                        if (distance <= (INVISIBLE_RADIUS/100 * MonoBehaviourHelper.GetCamera().Size()))
                        {
                            // Only crossings change state, so the indicator is added or removed
                            // once per entry or exit, not every step.
                            if (!camoDuck.inRange)
                            {
                                OnTLCCamoDuckEnterRange(camoDuck);
                            }
                        }
                        else
                        {
                            if (camoDuck.inRange)
                            {
                                OnTLCCamoDuckExitRange(camoDuck);
                            }
                        
                        }
                    }
                }
            }
        }

        public void SetEnemyTLCCamoDucks(string[] TLCCamoDucks)
        {
            List<EntityReference> camoDucks = new List<EntityReference>();

            // Reveals all current entries and marks them in range first; kept entries are hidden
            // again only when a later check sees them leave range.
            for (int i = 0; i < enemyCamoDucks.Count; i++)
            {
                enemyCamoDucks[i].controllerRef.GetEntity<PlayableEntity>().TryRemoveSpecificIndicatorState(SpecificIndicatorStateType.Hidden_TLC_Camo_Player);
                enemyCamoDucks[i].inRange = true;
            }   

            for (int index = 0; index < TLCCamoDucks.Length; ++index)
            {
                EntityReference player;
                // Ids that the player manager cannot resolve are dropped.
                if (MonoBehaviourHelper.GetPlayerManager().TryGetPlayerById(TLCCamoDucks[index], out player))
                {
                    camoDucks.Add(player);
                }
            }

            SetEnemyCamoDucks(camoDucks);
        }

        public void SetRespawningTLCCamoDuck(string playerId)
        {
            GameObject player;
            ManagementRef.ManagementServices.GetManager<NetworkingManager>().TryGetNetworkObject(playerId, out player);
            // Reveals the matching player but leaves inRange as it is.
            if (player != null && player.activeInHierarchy)
            {
                foreach (var TLCCamoDuck in enemyCamoDucks)
                {
                    if (player == TLCCamoDuck.controllerRef.GetEntity<PlayableEntity>().GetGameObject())
                    {
                        TLCCamoDuck.controllerRef.GetEntity<PlayableEntity>().TryRemoveSpecificIndicatorState(SpecificIndicatorStateType.Hidden_TLC_Camo_Player);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Merges by PlayerId: kept players keep their old instance and inRange, and new ones start
        /// in range, so they are visible until a check finds them out of range. Dropped players are
        /// revealed. Example: old A and B, fresh B and C, gives old B and new C, with A revealed.
        /// </summary>
        public void SetEnemyCamoDucks(List<EntityReference> TLCCamoDucks)
        {
            List<TLCCamoDuckInstance> freshCamoDucks = new List<TLCCamoDuckInstance>();
            for (int index = 0; index < TLCCamoDucks.Count; ++index)
                freshCamoDucks.Add(new TLCCamoDuckInstance(TLCCamoDucks[index]));

            if (enemyCamoDucks != null)
            {
                for (int oldIndex = 0; oldIndex < enemyCamoDucks.Count; ++oldIndex)
                {
                    bool freshDuckFound = false;
                    for (int freshIndex = 0; freshIndex < freshCamoDucks.Count; ++freshIndex)
                    {
                        string oldTLCCamoDuckId = enemyCamoDucks[oldIndex].controllerRef.GetEntity<PlayableEntity>().PlayerId;
                        if (oldTLCCamoDuckId == freshCamoDucks[freshIndex].controllerRef.GetEntity<PlayableEntity>().PlayerId)
                        {
                            freshCamoDucks[freshIndex] = enemyCamoDucks[oldIndex];
                            freshDuckFound = true;
                            break;
                        }
                    }
                    if (freshDuckFound)
                        continue;

                    enemyCamoDucks[oldIndex].controllerRef.GetEntity<PlayableEntity>().TryRemoveSpecificIndicatorState(SpecificIndicatorStateType.Hidden_TLC_Camo_Player);
                }
            }
            
            enemyCamoDucks = freshCamoDucks;
        }

        void MakeAllTLCCamoDucksInvisible()
        {
            foreach (TLCCamoDuckInstance TLCCamoDuck in enemyCamoDucks)
            {
                PlayableEntity entity = TLCCamoDuck.controllerRef.GetEntity<PlayableEntity>();
                entity.TryAddSpecificIndicatorState(SpecificIndicatorStateType.Hidden_TLC_Camo_Player);
                entity.PlayerAlphaController.ForceAlphaCloak(1);
            }
        }

        void MakeAllTLCCamoDucksVisible()
        {
            foreach (TLCCamoDuckInstance TLCCamoDuck in enemyCamoDucks)
            {
                PlayableEntity entity = TLCCamoDuck.controllerRef.GetEntity<PlayableEntity>();
                if (entity.TryRemoveSpecificIndicatorState(SpecificIndicatorStateType.Hidden_TLC_Camo_Player))
                {
                    // The alpha cloak is set only when a hidden state was actually removed.
                    entity.PlayerAlphaController.SetAlphaCloak(1);
                }
            }    
        }

        void OnTLCCamoDuckEnterRange(TLCCamoDuckInstance TLCCamoDuckInstance)
        {
            TLCCamoDuckInstance.inRange = true;
            TLCCamoDuckInstance.controllerRef.GetEntity<PlayableEntity>().TryRemoveSpecificIndicatorState(SpecificIndicatorStateType.Hidden_TLC_Camo_Player);
        }

        void OnTLCCamoDuckExitRange(TLCCamoDuckInstance TLCCamoDuckInstance)
        {
            TLCCamoDuckInstance.inRange = false;
            TLCCamoDuckInstance.controllerRef.GetEntity<PlayableEntity>().TryAddSpecificIndicatorState(SpecificIndicatorStateType.Hidden_TLC_Camo_Player);
        }

        void RemoveTLCCamoDuck(TLCCamoDuckInstance player)
        {
            player.controllerRef.GetEntity<PlayableEntity>().TryRemoveSpecificIndicatorState(SpecificIndicatorStateType.Hidden_TLC_Camo_Player);
            // Removes by instance, so each entry must be the exact object in the list.
            enemyCamoDucks.Remove(player);
        }

        void RemoveTLCCamoDuck(PlayableEntity player)
        {
            foreach (var TLCCamoDuck in enemyCamoDucks)
            {
                if (player == TLCCamoDuck.controllerRef.GetEntity<PlayableEntity>())
                {
                    RemoveTLCCamoDuck(TLCCamoDuck);
                    // Stops right after removing, because continuing a foreach over a changed list
                    // would throw.
                    break;
                }
            }
        }

        void OnPlayerDeath(bool _isKillerKnown, PlayableEntity _killer, PlayableEntity _killed)
        {
            // Runs for every death; a killed player who is not tracked matches nothing.
            RemoveTLCCamoDuck(_killed);
        }
        #endregion
        
        ///<summary> TLC Camo Duck reference & details </summary>
        private class TLCCamoDuckInstance
        {
            /// <summary>
            /// Each new instance starts in range, so the player is visible until the first check
            /// decides otherwise.
            /// </summary>
            public EntityReference controllerRef;

            public bool inRange;
        
            public TLCCamoDuckInstance(EntityReference player)
            {
                this.controllerRef = player;
                this.inRange = true;
            }
        }
    }
}
