/*
 * Bundles replicated state (validity, time, local player, other players, game, sabotages, AIs)
 * into one object and converts it to and from JSON with Json.NET, using the game's shared
 * serializer settings.
 */
using System;
using System.Collections.Generic;
using Handlers.GameHandlers;
using Newtonsoft.Json;
using UnityEngine;

namespace Assets.Scripts.Managers.ConnectionManagers
{
    [Serializable]
    public sealed class ReconnectionData
    {
        public bool IsValid;
        public int ReplicatedTime;
        public LocalPlayerReplicationData Local;
        public IList<PlayerReplicationData> Others;
        public GameReplicationData Game;
        public SabotageReplicationData Sabotages;
        public AIReplicationData AIs;
        
        public string Serialize() => JsonConvert.SerializeObject(this, GameHandler.gameJsonSerializerSettings);
        
        /// <summary>
        /// Returns null after logging, both for null input and for JSON that Json.NET reads as
        /// null, such as the literal null; malformed JSON is not caught here, so the library's
        /// exception reaches the caller.
        /// </summary>
        public static ReconnectionData Deserialize(string json)
        {
            if (json == null)
            {
                Debug.Log("[ReconnectionData::Deserialize] json is null");
                return null;
            }

            ReconnectionData rejoinData = JsonConvert.DeserializeObject<ReconnectionData>(json, GameHandler.gameJsonSerializerSettings);
            if (rejoinData == null)
            {
                Debug.Log("[ReconnectionData::Deserialize] rejoinData is null");

                return null;
            }

            return rejoinData;
        }
    }
}
