using System;
using Managers.GameManagers;
using Objects.PlayerRoles;
using Objects.PlayerRoles.Classic;
using Photon.Pun;
using UnityEngine;
using UnityEngine.Audio;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// The entity in the carnival: its kind of character and side, the mix its voice goes to by
    /// default, the map prop it rides with, its clothing, and the feature data sent to its player.
    /// </summary>
    public abstract partial class PlayableEntity
    {
        private GamePlayerEventHandler gamePlayerEventHandler;
        private EntityNetworkExtended networkExtended;

        /// <summary>The kind of character the entity plays (a player's when it has no character).</summary>
        public ECharacterType characterType => character != null ? character.type : ECharacterType.PLAYER;

        /// <summary>The side the entity's role plays for (the crew's when it has no side of its own).</summary>
        public FactionByRole entityRole =>
            PlayerRole is ClassicRole classic ? classic.FactionByRole
            : PlayerRole != null && PlayerRole.IsKiller() ? FactionByRole.Killer
            : FactionByRole.Crew;

        /// <summary>The clothing its body's sprite wears; null when it wears none.</summary>
        public ClothingHandler clothingHandler => GetComponentInChildren<ClothingHandler>(true);

        /// <summary>The map prop the entity rides with (a ride's seat); null when it is linked to none.</summary>
        public GameObject LinkedMapProp { get; private set; }

        /// <summary>The entity's game events.</summary>
        public GamePlayerEventHandler GamePlayerEventHandler => gamePlayerEventHandler ??= new GamePlayerEventHandler(this);

        /// <summary>What the entity sends to single players over the network.</summary>
        public EntityNetworkExtended NetworkExtended => networkExtended ??= new EntityNetworkExtended();

        /// <summary>Whether a player plays the character: a player's character, whose player is still in the match.</summary>
        public bool IsPlayableCharacter() => character != null && character.type == ECharacterType.PLAYER && !Disconnected;

        public bool IsEntityType(EEntityType type) => GetEntityType() == type;

        /// <summary>The mix the entity's voice goes to by default: the local player's own, else the others' filtered mix.</summary>
        public AudioMixerGroup GetDefaultAudioMixerGroup() =>
            IsLocal ? SoundManager.LocalPlayerMix : SoundManager.ReverbFilteredLocalPlayerNonLocalMix;

        /// <summary>Links the entity to the map prop it rides with (none for null); the link is applied when it changes.</summary>
        public void LinkToMapProp(GameObject mapProp) => LinkedMapProp = mapProp;

        /// <summary>Takes map feature data sent to this entity's player.</summary>
        [PunRPC]
        public void RPC_ReceiveFeatureData(object[] featureData) => EntityNetworkExtended.ReceiveFeatureData(featureData);
    }

    /// <summary>An entity's game events: the map prop it is linked to has changed.</summary>
    public class GamePlayerEventHandler
    {
        private readonly PlayableEntity entity;
        private Transform parentBeforeLink;
        private bool riding;

        public GamePlayerEventHandler(PlayableEntity entity) => this.entity = entity;

        /// <summary>Raised when the entity's map prop link has changed (after it rides with it, or not).</summary>
        public event Action<PlayableEntity> PlayerMapLinkedChanged;

        /// <summary>
        /// The entity's link changed: it rides with its map prop (as its child) or, linked to none,
        /// goes back under the parent it had before.
        /// </summary>
        public void OnPlayerMapLinkedChanged()
        {
            if (entity.LinkedMapProp != null)
            {
                if (!riding)
                    parentBeforeLink = entity.transform.parent;
                riding = true;
                entity.transform.SetParent(entity.LinkedMapProp.transform, true);
            }
            else if (riding)
            {
                riding = false;
                entity.transform.SetParent(parentBeforeLink, true);
            }
            PlayerMapLinkedChanged?.Invoke(entity);
        }
    }

    /// <summary>What an entity sends to a single player: map feature data.</summary>
    public class EntityNetworkExtended
    {
        /// <summary>
        /// Sends the feature data (the feature, then its data) to the player of the view: taken at
        /// once when the view is this client's, else sent to its owner.
        /// </summary>
        public void FeatureDataSendToPlayerLocal(PhotonView playerView, object[] featureData)
        {
            if (playerView == null)
                return;
            if (playerView.IsMine)
                ReceiveFeatureData(featureData);
            else
                playerView.RPC(nameof(PlayableEntity.RPC_ReceiveFeatureData), playerView.Owner, (object)featureData);
        }

        /// <summary>Gives the data to the scene's features of the identifier sent.</summary>
        public static void ReceiveFeatureData(object[] featureData)
        {
            EMapFeature feature = (EMapFeature)featureData[0];
            object data = featureData.Length > 1 ? featureData[1] : null;
            foreach (MapFeature mapFeature in UnityEngine.Object.FindObjectsOfType<MapFeature>())
            {
                if (mapFeature.GetFeatureIdentifier == feature)
                    mapFeature.OnFeatureData(data);
            }
        }
    }
}
