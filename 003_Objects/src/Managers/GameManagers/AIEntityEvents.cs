/*
 * Turns incoming AI events into calls on the AI entity manager. Each event is an event type plus
 * an array of objects whose meaning depends on their position. OnAIEventReceive switches on the
 * type and hands the array to one handler per type. Each handler checks a minimum length, unboxes
 * the elements by position, rebuilds typed data such as AIEntityData, effect, property or
 * cosmetics data, and calls the matching method on master. No state is kept between events, and
 * master is set once through the AIEvents base constructor. Elements are unboxed with exact casts,
 * so the sender must box each value as the very type read here.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using GooseGoosePlugin.Engine.AI;
using Objects;
using UnityEngine;

namespace Managers.GameManagers
{
    public partial class AIEntityEvents : AIEvents<AIEntityManager, EAIEventType>
    {
        /// <summary>
        /// There is no default case, so an event type not listed here is dropped without error.
        /// </summary>
        public override void OnAIEventReceive(EAIEventType _ev, object[] _eventData)
        {
            switch (_ev)
            {
                case EAIEventType.SPAWN: AIEvent_SPAWN(_eventData); break;
                case EAIEventType.DESPAWN: AIEvent_DESPAWN(_eventData); break;
                case EAIEventType.MOVEMENT: AIEvent_MOVEMENT(_eventData); break;
                case EAIEventType.TELEPORT: AIEvent_TELEPORT(_eventData); break;
                case EAIEventType.CONTACT: AIEvent_CONTACT(_eventData); break;
                case EAIEventType.GENERATE_EFFECT: AIEvent_GENERATE_EFFECT(_eventData); break;
                case EAIEventType.PROPERTY_UPDATE: AIEvent_PROPERTY_UPDATE(_eventData); break;
                case EAIEventType.MODULE_MODIFIERS_GLOBAL_UPDATE: AIEvent_MODULE_MODIFIERS_GLOBAL_UPDATE(_eventData); break;
                case EAIEventType.MODULE_STATUS: AIEvent_MODULE_STATUS(_eventData); break;
            }
        }

        /// <summary>
        /// Expects ten elements: uid, type as int, x, y, activation item uid, speed, the
        /// can-be-spectated flag, despawn effect, property data and cosmetics data. Unboxing is
        /// exact, so x, y and speed must arrive as boxed floats and type as a boxed int; otherwise
        /// an InvalidCastException follows even though the length check passed.
        /// </summary>
        private void AIEvent_SPAWN(object[] _eventData)
        {
            // cast obj data params
            if (_eventData.Length < 10)
                throw new Exception("AIEvent_SPAWN => data is corrupt");
            
            string uid = (string)_eventData[0];
            int type = (int)_eventData[1];
            float px = (float)_eventData[2];
            float py = (float)_eventData[3];
            string actItemUid = (string)_eventData[4];
            float speed = (float)_eventData[5];
            bool canBeSpectated = (bool)_eventData[6];
            EAnimatedEffect despawnEffect = (EAnimatedEffect)_eventData[7];
            
            // Property data is flattened through GetParams and rebuilt below. The two collider
            // offsets are read when there are at least two params, and flipped and shadow when
            // there are at least four. A null data object leaves all four null. For example,
            // params {0.5f, -1f} give offsets 0.5 and -1, with Flipped and HasShadow left null.
            object[] propertyParams = ((AIEntityPropertiesData)_eventData[8])?.GetParams();
            float? originColliderOffsetX = propertyParams != null && propertyParams.Length >= 2 ? (float?)propertyParams[0] : null;
            float? originColliderOffsetY = propertyParams != null && propertyParams.Length >= 2 ? (float?)propertyParams[1] : null;
            bool? flipped = propertyParams != null && propertyParams.Length >= 4 ? (bool?)propertyParams[2] : null;
            bool? hasShadow = propertyParams != null && propertyParams.Length >= 4 ? (bool?)propertyParams[3] : null;
            
            // Cosmetics are passed through their string form, and a new CosmeticsData is built
            // from that string for the manager.
            string cosmeticsParams = ((CosmeticsData)_eventData[9])?.ToString();

            // spawn the ai on the given position and speed
            master.SpawnAIEntity(new AIEntityData()
                {
                    AIType = (EAIEntityType)type,
                    Path = null,
                    UniqueId = uid,
                    ActivationItemUid = actItemUid.ToUID(),
                    SpawnPosition = new Vector2(px, py),
                    Speed = speed,
                    CanBeSpectated = canBeSpectated
                },
                new Vector2(px, py),
                speed,
                canBeSpectated,
                despawnEffect,
                new AIEntityPropertiesData() {OriginColliderOffsetX = originColliderOffsetX, OriginColliderOffsetY = originColliderOffsetY, Flipped = flipped, HasShadow = hasShadow},
                new CosmeticsData(cosmeticsParams));
        }

        /// <summary>
        /// Expects uid, type, stop reason as int and the stop-effect flag. The manager finds the
        /// controller only by AIType and UniqueId, so the rest of the entity data holds default
        /// values. An unknown uid despawns nothing.
        /// </summary>
        private void AIEvent_DESPAWN(object[] _eventData)
        {
            // cast obj data params
            if (_eventData.Length < 4)
                throw new Exception("AIEvent_DESPAWN => data is corrupt");
            
            string uid = (string)_eventData[0];
            int type = (int)_eventData[1];
            int stopReason = (int)_eventData[2];
            bool stopEffect = (bool)_eventData[3];

            // despawn the ai
            master.DespawnAIEntity(new AIEntityData()
                {
                    AIType = (EAIEntityType)type,
                    Path = null,
                    UniqueId = uid,
                    ActivationItemUid = "".ToUID(),
                    SpawnPosition = Vector2.zero,
                    Speed = 0.0f,
                    CanBeSpectated = false
                },
                (EAIStopReason)stopReason,
                stopEffect);
        }
        
        /// <summary>
        /// Expects uid, type, target x and y, and a target uid; the target uid goes with the
        /// position to the controller's Move.
        /// </summary>
        private void AIEvent_MOVEMENT(object[] _eventData)
        {
            // cast obj data params
            if (_eventData.Length < 5)
                throw new Exception("AIEvent_MOVEMENT => data is corrupt");
            
            string uid = (string)_eventData[0];
            int type = (int)_eventData[1];
            float px = (float)_eventData[2];
            float py = (float)_eventData[3];
            string targetUid = (string)_eventData[4];

            // move the ai to the given position
            master.MoveAIEntity(new AIEntityData()
                {
                    AIType = (EAIEntityType)type,
                    Path = null,
                    UniqueId = uid,
                    ActivationItemUid = "".ToUID(),
                    SpawnPosition = Vector2.zero,
                    Speed = 0.0f,
                    CanBeSpectated = false
                },
                new Vector2(px, py),
                targetUid);
        }
        
        /// <summary>
        /// Expects uid, type and the new x and y. The manager looks the controller up among the
        /// children of the type's parent and only sets its position.
        /// </summary>
        private void AIEvent_TELEPORT(object[] _eventData)
        {
            // cast obj data params
            if (_eventData.Length < 4)
                throw new Exception("AIEvent_TELEPORT => data is corrupt");
            
            string uid = (string)_eventData[0];
            int type = (int)_eventData[1];
            float px = (float)_eventData[2];
            float py = (float)_eventData[3];

            // teleport the ai to the given position
            master.TeleportAIEntity(new AIEntityData()
                {
                    AIType = (EAIEntityType)type,
                    Path = null,
                    UniqueId = uid,
                    ActivationItemUid = "".ToUID(),
                    SpawnPosition = Vector2.zero,
                    Speed = 0.0f,
                    CanBeSpectated = false
                },
                new Vector2(px, py));
        }
        
        /// <summary>
        /// Expects uid, type and target id. The manager reacts only when the target id equals the
        /// local player's id, and then calls Contact on the local avatar with the AI type.
        /// </summary>
        private void AIEvent_CONTACT(object[] _eventData)
        {
            // cast obj data params
            if (_eventData.Length < 3)
                throw new Exception("AIEvent_CONTACT => data is corrupt");
            
            string uid = (string)_eventData[0];
            int type = (int)_eventData[1];
            string targetID = (string)_eventData[2];

            // notify the contact of the ai with the target
            master.OnAIEntityContact(new AIEntityData()
                {
                    AIType = (EAIEntityType)type,
                    Path = null,
                    UniqueId = uid,
                    ActivationItemUid = "".ToUID(),
                    SpawnPosition = Vector2.zero,
                    Speed = 0.0f,
                    CanBeSpectated = false
                },
                targetID);
        }
        
        /// <summary>
        /// Expects uid, type, activation item uid, reason, effect, collision shape, circle radius
        /// as a float, and the polygon string. The activation uid is kept because the manager uses
        /// it to notify the spawning item's module.
        /// </summary>
        private void AIEvent_GENERATE_EFFECT(object[] _eventData)
        {
            // cast obj data params
            if (_eventData.Length < 8)
                throw new Exception("AIEvent_GENERATE_EFFECT => data is corrupt");
            
            string uid = (string)_eventData[0];
            int type = (int)_eventData[1];
            string activationItemUid = (string)_eventData[2];
            int reason = (int)_eventData[3];
            int effect = (int)_eventData[4];
            int shape = (int)_eventData[5];
            
            // Mathf.RoundToInt rounds halves to the even integer: a radius of 2.5 becomes 2, 3.5
            // becomes 4 and 2.6 becomes 3.
            int circleRadius = Mathf.RoundToInt((float)_eventData[6]);

            // PARAM_2 : x20_y20
            float[] polygonPath = new float[2];
            // "x20_y20" splits into "x20" and "y20" and parses to 20 and 20. A null string, or a
            // split that is not exactly two parts, leaves both values at 0. A part that is not a
            // number once its letter is removed makes float.Parse throw a FormatException.
            string[] polygonParams = ((string)_eventData[7])?.Split("_");
            if (polygonParams != null && polygonParams.Length == 2)
            {
                // float.Parse uses the invariant culture, so the decimal separator does not depend
                // on the device locale.
                polygonPath[0] = float.Parse(polygonParams[0].Replace("x", ""), CultureInfo.InvariantCulture);
                polygonPath[1] = float.Parse(polygonParams[1].Replace("y", ""), CultureInfo.InvariantCulture);
            }
            // The template always holds one point, built from the parsed pair.
            List<AIEntityPolygon> polygonTemplate = new List<AIEntityPolygon>()
            {
                new AIEntityPolygon()
                {
                    X = polygonPath[0],
                    Y = polygonPath[1]
                }
            };
            
            // generate the effect of the ai
            master.OnAIEntityGenerateEffect(
                new AIEntityData()
                {
                    AIType = (EAIEntityType)type,
                    Path = null,
                    UniqueId = uid,
                    ActivationItemUid = activationItemUid.ToUID(),
                    SpawnPosition = Vector2.zero,
                    Speed = 0.0f,
                    CanBeSpectated = false
                },
                new AIEntityEffectData()
                {
                    Reason = (EAIStopReason)reason,
                    Type = (EAnimatedEffect)effect,
                    Collision = new AIEntityCollisionData()
                    {
                        Shape = (EEffectCollisionShape)shape,
                        Circle = new AIEntityCollisionCircleData()
                        {
                            Radius = circleRadius,
                        },
                        Polygon = new AIEntityCollisionTemplateData()
                        {
                            Template = polygonTemplate
                        }
                    }
                });
        }

        private void AIEvent_PROPERTY_UPDATE(object[] _eventData)
        {
            // Expects uid, type and four nullable properties. Any of elements 2 to 5 may be null,
            // which leaves that property null in the data; otherwise the element must be a boxed
            // float or bool as read.
            if (_eventData.Length < 6)
                throw new Exception("AIEvent_PROPERTY_UPDATE => data is corrupt");
            
            string uid = (string)_eventData[0];
            int type = (int)_eventData[1];
            float? originColliderOffsetX = (null == _eventData[2])? (float?)null : (float?)_eventData[2];
            float? originColliderOffsetY = (null == _eventData[3])? (float?)null : (float?)_eventData[3];
            bool? flipped = (null == _eventData[4]) ? (bool?)null : (bool?)_eventData[4];
            bool? hasShadow = (null == _eventData[5])? (bool?)null : (bool?)_eventData[5];
            
            // apply the properties of the ai
            master.OnAIEntityPropertyUpdate(new AIEntityData()
                {
                    AIType = (EAIEntityType)type,
                    Path = null,
                    UniqueId = uid,
                    ActivationItemUid = "".ToUID(),
                    SpawnPosition = Vector2.zero,
                    Speed = 0.0f,
                    CanBeSpectated = false
                },
                new AIEntityPropertiesData()
                {
                    OriginColliderOffsetX = originColliderOffsetX,
                    OriginColliderOffsetY = originColliderOffsetY,
                    Flipped = flipped,
                    HasShadow = hasShadow
                });
        }
        
        private void AIEvent_MODULE_MODIFIERS_GLOBAL_UPDATE(object[] _eventData)
        {
            // Expects the AI type as int and a float speed modifier. The manager applies the
            // modifier to every controller of that type, or of every type when the type is NONE.
            if (_eventData.Length < 2)
                throw new Exception("AIEvent_MODULE_MODIFIERS_GLOBAL_UPDATE => data is corrupt");
            
            int type = (int)_eventData[0];
            float speedModifier = (float)_eventData[1];
            master.OnModuleModifiersGlobalUpdate((EAIEntityType)type, speedModifier);
        }

        private void AIEvent_MODULE_STATUS(object[] _eventData)
        {
            // Expects the status as int and an object array of parameters. For FREEZE and UNFREEZE
            // the manager reads the first parameter as a player id; other statuses do nothing.
            if (_eventData.Length < 2)
                throw new Exception("AIEvent_MODULE_STATUS => data is corrupt");
            
            int status = (int)_eventData[0];
            object[] value = (object[])_eventData[1];
            
            master.OnModuleStatus((EAIStatusType)status, value);
        }
    }
}
