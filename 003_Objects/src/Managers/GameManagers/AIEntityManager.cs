/*
 * Pools the AI entity controllers of a level by type and carries out spawn, despawn, move,
 * teleport, effect and property requests on them. Awake builds one parent Transform per configured
 * type under parentAI and creates the events and status modules. Start spawns the map data cache
 * and OnDestroy despawns it. AI events reach OnAIEventReceive, are decoded by AIEntityEvents and
 * come back as calls to the methods here, while freeze requests go through AIEntityStatus.
 * Controllers are found either in the per-type AIEntities lists, which SpawnAIEntity rebuilds from
 * the type parent's children, or by walking those children directly. OnAIEventReceive relies on
 * the events module, so it must not be called before Awake.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GooseGoosePlugin.Engine.AI;
using UnityEngine.Serialization;

namespace Managers.GameManagers
{
    public partial class AIEntityManager : Singleton<AIEntityManager>
    {
        /// <summary>
        /// parentAI holds the per-type parents built in Awake, and config supplies the prefabs and
        /// the per-type cap. data.Cache lists the entities spawned in Start and despawned in
        /// OnDestroy.
        /// </summary>
        [SeparatorAttribute("Refs", true)]
        [SerializeField] private Transform parentAI;
        [SerializeField] private AIEntityManagerConfiguration config;
        [SeparatorAttribute("Tweakable", true)]
        [SerializeField] private AIEntityManagerMapData data;
        
        private AIEntityEvents eventsModule;
        private AIEntityStatus status;
        
        // cache
        private int currentAIEntitiesCount = 0;
        /// <summary>
        /// AITypeParents maps each configured type to its parent Transform. AIEntities is the pool
        /// for each type; it is rebuilt from the parent's children on every spawn and pruned by
        /// CleanAIPool.
        /// </summary>
        private Dictionary<EAIEntityType, Transform> AITypeParents;
        private Dictionary<EAIEntityType, List<AIController>> AIEntities;
        private Action<AIController> onSpawn;
        private Action<AIController, EAIStopReason> onDespawn;
        private Action<AIController, EDeathReason> onKilled;

        /// <summary>
        /// Adding skips a delegate that is already in the invocation list, so the same handler
        /// added twice is kept once and runs once per raise. Removal is ordinary delegate removal.
        /// </summary>
        public event Action<AIController> OnSpawn
        {
            add
            {
                if (onSpawn == null)
                    onSpawn = value;
                else
                {
                    bool isValid = true;
                    Delegate[] actions = onSpawn.GetInvocationList();
                    foreach (Delegate action in actions)
                        if (action == value)
                        {
                            isValid = false;
                            break;
                        }
                    if (isValid)
                        onSpawn += value;
                }
            }
            remove => onSpawn -= value;
        }
        /// <summary>
        /// Subscribes each handler at most once, in the same way as OnSpawn.
        /// </summary>
        public event Action<AIController, EAIStopReason> OnDespawn
        {
            add
            {
                if (onDespawn == null)
                    onDespawn = value;
                else
                {
                    bool isValid = true;
                    Delegate[] actions = onDespawn.GetInvocationList();
                    foreach (Delegate action in actions)
                        if (action == value)
                        {
                            isValid = false;
                            break;
                        }
                    if (isValid)
                        onDespawn += value;
                }
            }
            remove => onDespawn -= value;
        }
        /// <summary>
        /// Raised by OnAIEntityKilled, with the same at-most-once subscription.
        /// </summary>
        public event Action<AIController, EDeathReason> OnKilled
        {
            add
            {
                if (onKilled == null)
                    onKilled = value;
                else
                {
                    bool isValid = true;
                    Delegate[] actions = onKilled.GetInvocationList();
                    foreach (Delegate action in actions)
                        if (action == value)
                        {
                            isValid = false;
                            break;
                        }
                    if (isValid)
                        onKilled += value;
                }
            }
            remove => onKilled -= value;
        }
        
        #region Unity Callback(s)

        /// <summary>
        /// Both dictionaries are emptied or created, then one empty GameObject is made per
        /// configured type. Its name depends on whether the type is dynamic, for example
        /// "[StaticParent] - Name", and it sits at the origin of parentAI.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            if (AITypeParents == null)
                AITypeParents = new Dictionary<EAIEntityType, Transform>();
            else
                AITypeParents.Clear();

            if (AIEntities == null)
                AIEntities = new Dictionary<EAIEntityType, List<AIController>>();
            else
                AIEntities.Clear();

            if (config.AIControllers != null && config.AIControllers.Length > 0)
            {
                for (int i = 0; i < config.AIControllers.Length; i++)
                {
                    var i_data = config.AIControllers[i];

                    // A second entry for a type already seen is logged and skipped, so the first
                    // entry's parent wins. SpawnAIEntity also takes the first config entry of a
                    // type, so the first entry supplies the prefabs as well.
                    if (AITypeParents.ContainsKey(i_data.AIType))
                    {
                        Debug.LogError($"[AI CONTROLLER] - DUPLICATE TYPE OF AI_PARENT EXISTS ({i_data.AIType}). CONTINUE");
                        continue;
                    }

                    Transform aiParent = new GameObject($"[{(i_data.IsDynamic ? "Dynamic" : "Static")}Parent] - {i_data.Name}").transform;
                    aiParent.SetParent(parentAI);
                    // The world position is set first and then the local position; the local zero
                    // is what holds, which keeps the parent on parentAI's origin.
                    aiParent.position = Vector3.zero;
                    aiParent.localPosition = Vector3.zero;
                    AITypeParents.Add(i_data.AIType, aiParent);
                }
            }

            // parse modules
            {
                // events
                eventsModule = new AIEntityEvents(this);

                // status
                status = new AIEntityStatus(this);
            }
        }

        /// <summary>
        /// Each cached entry is spawned in array order with its own position, speed, spectate flag,
        /// despawn effect, properties and cosmetics.
        /// </summary>
        private void Start()
        {
            // spawn objects
            if (data.Cache != null && data.Cache.Length > 0)
            {
                for (int i = 0; i < data.Cache.Length; i++)
                {
                    // get next data to process
                    AIEntityData i_data = data.Cache[i];
                    SpawnAIEntity(i_data, i_data.SpawnPosition, i_data.Speed, i_data.CanBeSpectated, i_data.DespawnEffect, i_data.Properties, i_data.Cosmetic);
                }
            }
        }

        protected override void OnDestroy()
        {
            // remove all fixed objects
            if (data.Cache != null && data.Cache.Length > 0)
            {
                // Despawns the cached entries in reverse array order, with MANUALLY_STOP and the
                // stop effect on, before the base teardown runs.
                for (int i = data.Cache.Length - 1; i >= 0; i--)
                {
                    // get next data to process
                    AIEntityData i_data = data.Cache[i];
                    DespawnAIEntity(i_data, EAIStopReason.MANUALLY_STOP, true);
                }
            }
            
            base.OnDestroy();
        }

        #endregion

        #region Core Class Functions

        /// <summary>
        /// Get next AI controller that has been despawned
        /// </summary>
        /// <param name="_AIType"></param>
        /// <param name="_foundAIController"></param>
        /// <returns></returns>
        private bool GetNextDespawnedEntity(EAIEntityType _AIType, out AIController _foundAIController)
        {
            // Searches from the end of the type's list for the first controller that is neither
            // spawned nor destroyed; the type must also have a parent. For a list [A spawned, B
            // free, C free] it returns C.
            _foundAIController = null;

            // check for available controllers
            if(AIEntities.ContainsKey(_AIType) == false)
                return false;
            
            // cache local available controllers
            List<AIController> availableAIControllers = AIEntities[_AIType];
            if (availableAIControllers == null)
                return false;

            // double check if a valid type has been passed
            if (AITypeParents.ContainsKey(_AIType))
            {
                // number of ai entities has reached max cap, try to see if we can reuse a currently despawned ai entity
                if (availableAIControllers.Count > 0)
                {
                    // iterate reverse 
                    for (int i = availableAIControllers.Count - 1; i >= 0; i--)
                    {
                        var i_controller = availableAIControllers[i];
                        if (i_controller.IsSpawned() == false && i_controller.IsDestroyed() == false)
                        {
                            _foundAIController = i_controller;
                            break;
                        }
                    }
                }
            }

            return _foundAIController != null;
        }

        /// <summary>
        /// Reuse comes before instantiation. A free controller of the type is taken first; only
        /// when none is free and the list holds fewer than config.MAX_AI_TYPE_COUNT controllers is
        /// the type's prefab instantiated. With a cap of 3 and three spawned controllers, nothing
        /// is created and null is returned. GetAIControllers runs first, and for a new type it adds
        /// the empty list that GetNextDespawnedEntity then finds.
        /// </summary>
        public AIController SpawnAIEntity(AIEntityData _data, Vector2 _spawnPosition, float _speed, bool _canBeSpectate, EAnimatedEffect _despawnEffect, AIEntityPropertiesData _properties, CosmeticsData _cosmetics)
        {
            // cache all active ai controllers
            List<AIController> allAIControllers = GetAIControllers(_data.AIType);

            AIController foundAIController = null;
            
            // Check for available despawned controller that we can reuse instead of instantiate
            if (GetNextDespawnedEntity(_data.AIType, out var tempAIController))
            {
                foundAIController = tempAIController;
            }
            // either prefab NOT exists or has NO more available ai controller that can be reused, try to see if we can reuse it by instantiate
            else if (allAIControllers == null || allAIControllers.Count < config.MAX_AI_TYPE_COUNT)
            {
                // fetch the config data
                var cache = config.AIControllers.FirstOrDefault(n => n.AIType == _data.AIType);
                // Within the type's first config entry, the first prefab that reports the same AI
                // type is chosen. A missing entry, prefab or parent leaves foundAIController null.
                if (cache != null && cache.Prefabs != null && cache.Prefabs.Length > 0)
                {
                    AIController aiPrefab = null;
                    for (int i = 0; i < cache.Prefabs.Length; i++)
                    {
                        if (cache.Prefabs[i].GetAIEntityType() == _data.AIType)
                        {
                            aiPrefab = cache.Prefabs[i];
                            break;
                        }
                    }

                    if (aiPrefab != null && AITypeParents.TryGetValue(_data.AIType, out var aiParent))
                    {
                        // prefab has found, instantiate it
                        var inst = Instantiate(aiPrefab, aiParent, true);
                        // Instantiate keeps the prefab's world pose under the type's parent. The
                        // instance is registered with the entity's UniqueId through its
                        // UIMasterController, the returned object is used as the AIController, and
                        // it is placed at the spawn position.
                        foundAIController = (AIController) inst.GetComponent<UIMasterController>().Register(_data.UniqueId);
                        foundAIController.SetPosition(_spawnPosition);
                    }
                }
            }

            // cached ai controller found, start respawn procedure
            if (foundAIController?.GetAIEntityType() == _data.AIType)
            {
                // start spawning procedure
                foundAIController.Spawn(_data, _spawnPosition, _speed, _canBeSpectate, _despawnEffect, _properties, _cosmetics);

                // re-arrange order of the AIEntities parent
                var index = foundAIController.transform.GetSiblingIndex();
                // Moves the controller one step earlier among its siblings: index 5 becomes 4, and
                // index 0 stays 0.
                foundAIController.transform.SetSiblingIndex(index == 0 ? 0 : index - 1);

                // re-arrange all AI entities controllers BASED on the ORDER of the parents
                {
                    var unorderedAIControllers = 
                        allAIControllers.Count > 0 ? 
                            RuntimeGameManager.SortByHierarchy(
                                allAIControllers.Select(n => (MonoBehaviour)n).ToList()).Cast<AIController>().ToList()
                            : new List<AIController>();
                    var ownerOrderedIndex = unorderedAIControllers.FindIndex(b => b == foundAIController);
                    if (ownerOrderedIndex >= 0) {unorderedAIControllers.Clear();} // free-up memory
                    // The type's list is replaced by the AIController components gathered under
                    // the spawned controller's parent, which is how a newly instantiated
                    // controller joins the pool.
                    if (AIEntities.ContainsKey(_data.AIType))
                        AIEntities[_data.AIType] = foundAIController.transform.parent.ChildrenComponent<AIController>();
                    else
                        AIEntities.Add(_data.AIType, AIEntities[_data.AIType] = foundAIController.transform.parent.ChildrenComponent<AIController>());
                }

                return foundAIController;
            }
            // Reached when no controller was reused or created, or when the one found has a
            // different type from the request.
            return null;
        }

        /// <summary>
        /// Finds the controller by UniqueId in the type's pool; an unknown id does nothing.
        /// </summary>
        public void DespawnAIEntity(AIEntityData _data, EAIStopReason _stopReason, bool _stopEffect)
        {
            var controller = GetAIControllers(_data.AIType).FirstOrDefault(n => n.id == _data.UniqueId);
            controller?.Despawn(_stopReason, _stopEffect);
        }

        /// <summary>
        /// Uses the same lookup as DespawnAIEntity, then hands the position and target id to Move.
        /// </summary>
        public void MoveAIEntity(AIEntityData _data, Vector2 _position, string _targetId)
        {
            var controller = GetAIControllers(_data.AIType).FirstOrDefault(n => n.id == _data.UniqueId);
            controller?.Move(_position, _targetId);
        }

        /// <summary>
        /// Unlike despawn and move, this searches the children of the type's parent rather than the
        /// pool list.
        /// </summary>
        public void TeleportAIEntity(AIEntityData _data, Vector2 _position)
        {
            if (AIControllerExists(_data.AIType, _data.UniqueId, out var _controller))
                _controller.SetPosition(_position);
        }

        #endregion

        #region Core Callback Functions

        public void OnAIEntityKilled(AIController _ai, EDeathReason _deathReason)
        {
            onKilled?.Invoke(_ai, _deathReason);
        }

        public void OnAIEntityContact(AIEntityData _data, string _targetId)
        {
            // Only the local player's avatar reacts; a contact with any other id is ignored here.
            if(_targetId == RuntimeGameManager.Instance.PlayerId)
                Avatar.LocalAvatar.Contact(_data.AIType);
        }

        public void OnAIEntityGenerateEffect(AIEntityData _data, AIEntityEffectData _effect)
        {
            // The controller is stopped with the effect's reason. When the entity data carries a
            // valid activation item uid, the interactable entity with that uid is fetched, and its
            // ModuleObjectSpawnAIEntity, if it has one, receives the effect. Nothing happens when
            // the controller is not in the pool.
            var controller = GetAIControllers(_data.AIType).FirstOrDefault(n => n.id == _data.UniqueId);
            if (controller != null)
            {
                controller.Stop(_effect.Reason);
                if (_data.ActivationItemUid.IsValid())
                {
                    GameManager.Instance.interactableEntityManager.GetInteractableEntity(_data.ActivationItemUid).ModifierManager.GetModule<ModuleObjectSpawnAIEntity>()?.OnAIEntityEffectGenerate(_data, _effect);
                }
            }
        }

        public void OnAIEntityPropertyUpdate(AIEntityData _data, AIEntityPropertiesData _properties)
        {
            var controller = GetAIControllers(_data.AIType).FirstOrDefault(n => n.id == _data.UniqueId);
            if (controller != null)
            {
                controller.UpdateProperties(_properties);
            }
        }

        public void CleanAIPool()
        {
            if (AIEntities != null)
            {
                foreach (var i_aiList in AIEntities)
                {
                    // Walks each list backwards so RemoveAt does not shift entries that are still
                    // to be visited. The null check uses Unity's overloaded equality, so destroyed
                    // objects also count as null. Controllers that are despawned and not reusable
                    // are destroyed and removed, while spawned ones stay.
                    for (int i = i_aiList.Value.Count - 1; i >= 0; i--)
                    {
                        var i_ai = i_aiList.Value[i];
                        if (i_ai == null || i_ai.IsDestroyed())
                        {
                            // remove from pool
                            i_aiList.Value.RemoveAt(i);
                            continue;
                        }
                        
                        // ai not spawned and CAN NOT be reused
                        if (i_ai.IsSpawned() == false && i_ai.CanReuse() == false)
                        {
                            // destroy instance
                            Destroy(i_ai.gameObject);
                            // remove from pool
                            i_aiList.Value.RemoveAt(i);
                        }
                    }
                }
            }
        }

        #endregion

        #region Game Flow Callbacks

        private void OnGamemodeChanged(EGameMode gameMode)
        {
            CleanAIPool();
        }

        #endregion

        #region Helper Function(s)

        // updates all AIs tick
        public void OnModuleModifiersGlobalUpdate(EAIEntityType _AIType, float _speedModifier)
        {
            // NONE selects every type. Any other type updates only its own list, and the method
            // returns when that type has no list. Each controller in the list gets the modifier,
            // whether it is spawned or not.
            if (AIEntities != null && AIEntities.Count > 0)
            {
                // update only one type of AIs
                if (_AIType != EAIEntityType.NONE)
                {
                    if (AIEntities.ContainsKey(_AIType) == false)
                        return;
                    
                    // cached required list
                    List<AIController> activeAIControllers = AIEntities[_AIType];
                    for (int i_ai = 0; i_ai < activeAIControllers.Count; i_ai++)
                    {
                        // Each AI of the type takes the speed modifier.
                        activeAIControllers[i_ai].UpdateGlobalModifiers(_speedModifier);
                    }
                }
                // update ALL ais
                else
                {
                    foreach (var i_aiList in AIEntities)
                    {
                        for (int i_ai = 0; i_ai < i_aiList.Value.Count; i_ai++)
                        {
                            i_aiList.Value[i_ai].UpdateGlobalModifiers(_speedModifier);
                        }
                    }
                }
            }
        }
        
        // control ai status in play mode from level objects ONLY (nothing related to client)
        public void OnModuleStatus(EAIStatusType _status, object[] _params)
        {
            // find corresponding callbacks
            switch (_status)
            {
                // Both cases read the player id from the first parameter, so params must hold at
                // least one string. Other status values fall through with no effect.
                case EAIStatusType.FREEZE:
                {                    
                    // cast obj data params
                    string playerId = (string)_params[0];
                    status?.FreezePlayer(playerId);
                }
                break;
                
                case EAIStatusType.UNFREEZE:
                {                    
                    // cast obj data params
                    string playerId = (string)_params[0];
                    status?.UnFreezePlayer(playerId);
                }
                break;
            }
        }

        /// <summary>
        /// Callback for ai events sending from level-1 objects
        /// </summary>
        /// <param name="_ev">type of event</param>
        /// <param name="_data">data that desolve with event</param>
        public void OnAIEventReceive(EAIEventType _ev, object[] _data) => eventsModule.OnAIEventReceive(_ev, _data);

        // set ai entity - ONLY for sync reasons
        public void UpdateAIEntityVisibility(PolygonCollider2D _fogCollider)
        {
            // For each configured type that has a parent, each child controller is made visible
            // when its position lies inside the fog polygon and hidden when it lies outside.
            // Controllers already in the right state are left untouched.
            if(config.AIControllers != null && config.AIControllers.Length > 0)
                for (int i = 0; i < config.AIControllers.Length; i++)
                {
                    var i_data = config.AIControllers[i];
                    if(!AITypeParents.TryGetValue(i_data.AIType, out var i_aiParent))
                        continue;
                    
                    var aiControllers = i_aiParent.ChildrenComponent<AIController>();
                    if(aiControllers == null || aiControllers.Count <= 0) continue;
                    
                    for (int j = 0; j < aiControllers.Count; j++)
                    {
                        var i_aiController = aiControllers[j];
                        
                        // inside fog and already visible
                        if (OverlapEntity(_fogCollider, i_aiController) && i_aiController.IsVisible())
                            continue;
                        
                        // inside fog and not visible, enable it
                        if (OverlapEntity(_fogCollider, i_aiController))
                            i_aiController.visible = true;
                        // outside fog and is visible, disable it
                        else if (i_aiController.IsVisible())
                            i_aiController.visible = false;
                    }
                }
        }
        private bool OverlapEntity(PolygonCollider2D _fogCollider, AIController _entity)
        {
            // Tests only the controller's position, as a single point, against the collider.
            return _fogCollider.OverlapPoint(_entity.GetPosition().ToVector2());
        }
        
        #endregion

        #region AI Helper Function(s)

        public bool HasAIsSpawned()
        {
            return currentAIEntitiesCount > 0;
        }

        public Vector2[] GetSpawnPositions()
        {
            // The array is sized by currentAIEntitiesCount and filled with the current position of
            // each listed controller, type by type in the dictionary's key order.
            Vector2[] spawnPositions = new Vector2[currentAIEntitiesCount];
            
            EAIEntityType[] types = AIEntities.Keys.ToArray();
            int index = 0;
            for (int i = 0; i < types.Length; i++)
            {
                var i_type = types[i];
                
                if(AIEntities.TryGetValue(i_type, out List<AIController> aiList) == false)
                    continue;

                for (int j = 0; j < aiList.Count; j++)
                {
                    var i_ai = aiList[j];
                    spawnPositions[index] = i_ai.GetPosition().ToVector2();
                    index++;
                }
            }

            return spawnPositions;
        }

        /// <summary>
        /// Check if any current AIs is targeting the given targetId
        /// </summary>
        /// <param name="_AIType"></param>
        /// <param name="_targetedUserId"></param>
        /// <returns></returns>
        public bool IsTargetedBy(EAIEntityType _AIType, string _targetedUserId)
        {
            // default result
            bool result = false;

            // validate if ai type exists
            if (AITypeParents!= null && AITypeParents.TryGetValue(_AIType, out var aiParent))
            {
                // Only controllers whose GameObject is active are asked. The results are OR-ed, so
                // one match makes the result true, and every active controller is still asked.
                var aiControllers = aiParent.ChildrenComponent<AIController>();
                if (aiControllers != null && aiControllers.Count > 0)
                {
                    for (int i = 0; i < aiControllers.Count; i++)
                        if (aiControllers[i].gameObject.activeSelf)
                            result |= aiControllers[i].HasThisTarget(_targetedUserId); // if targetId passed and found, result will be true
                }
            }

            return result;
        }

        public bool TryGetEntity(string _uniqueId, out AIController entity)
        {
            // Scans the direct children of each type parent and returns true at the first child
            // whose AIController id matches.
            entity = default;
            if (AITypeParents != null)
                foreach (var entityType in AITypeParents)
                {
                    var aiParent = entityType.Value;
                    if (aiParent != null && aiParent.childCount > 0)
                        for (int i = 0; i < aiParent.childCount; i++)
                        {
                            var child = aiParent.GetChild(i);
                            if (child != null && child.TryGetComponent(out entity) && entity.id == _uniqueId)
                                return true;
                        }
                }

            return false;
        }

        public int GetAIEntitiesCount(EAIEntityType _AIType)
        {
            if(AIEntities == null || AITypeParents == null) return 0;
            
            // Counts only spawned controllers in the type's pool; a type with no pool counts 0.
            int count = 0;
            if(AIEntities.TryGetValue(_AIType, out var aiControllers))
                for (int i = 0; i < aiControllers.Count; i++)
                {
                    if (aiControllers[i].IsSpawned())
                        count++;
                }
            
            return count;
        }
        
        public int GetAIEntitiesCount(EAIEntityType _AIType, List<AIController> ignoreControllers)
        {
            if(AIEntities == null || AITypeParents == null) return 0;
            
            // Same count as the other overload, but skips controllers in ignoreControllers, which
            // must not be null.
            int count = 0;
            if(AIEntities.TryGetValue(_AIType, out var aiControllers))
                for (int i = 0; i < aiControllers.Count; i++)
                {
                    if (!ignoreControllers.Contains(aiControllers[i]) && aiControllers[i].IsSpawned())
                        count++;
                }

            return count;
        }

        public bool IsAnyActive(EAIEntityType _AIType)
        {
            return GetAIEntitiesCount(_AIType) > 0;
        }
        
        public List<AIController> GetAIControllers(EAIEntityType _type)
        {
            if (AIEntities == null)
                return null;
            
            // A first request for a type adds an empty list, so once Awake has run every type gets
            // a list. The method returns null only before that.
            if (!AIEntities.ContainsKey(_type))
                AIEntities.Add(_type, new List<AIController>());

            return AIEntities[_type];
        }

        public Transform GetAITypeParent(EAIEntityType _type)
        {
            if (AITypeParents == null)
                return null;
            
            // The indexer throws KeyNotFoundException for a type with no configured parent.
            return AITypeParents[_type];
        }

        public bool AIControllerExists(EAIEntityType _AIType, string _uniqueId, out AIController _foundAIController)
        {
            _foundAIController = null;
            
            // validate if ai type exists
            if (AITypeParents!= null && AITypeParents.TryGetValue(_AIType, out var aiParent))
            {
                // Searches the children of the type's parent, not the pool list, and takes the
                // first id match.
                var aiControllers = aiParent.ChildrenComponent<AIController>();
                if (aiControllers != null && aiControllers.Count > 0)
                {
                    for (int i = 0; i < aiControllers.Count; i++)
                    {
                        if (aiControllers[i].id == _uniqueId)
                        {
                            _foundAIController = aiControllers[i];
                            break;
                        }
                    }
                }
            }

            return _foundAIController != null;
        }

        #endregion
    }
}
