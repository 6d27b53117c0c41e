using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;

/// <summary>
/// The tutorial demon as the tutorial links it to a player's entity: its data, its look, the tile it
/// was given, and its spawn on the linked entity.
/// </summary>
public partial class AIControllerTutorial
{
    [SerializeField]
    private AIEntityData data;

    [SerializeField]
    private SpriteRenderer visual;

    public AIEntityData Data => data;

    public AIEntityPropertiesData PropertiesData => Properties;

    public SpriteRenderer Visual => visual != null ? visual : visual = GetComponentInChildren<SpriteRenderer>();

    /// <summary>The tile the demon was given to start from.</summary>
    public Vector2Int GetAssignedTile { get; set; }

    /// <summary>The entity the demon stands for.</summary>
    public PlayableEntity LinkedEntity { get; private set; }

    public void Spawn(AIEntityData _data, Vector2 _spawnPosition, float _speed, bool _canBeSpectate, EAnimatedEffect _despawnEffect,
        AIEntityPropertiesData _propertiesData, CosmeticsData _cosmetics, PlayableEntity _linkedEntity)
    {
        LinkedEntity = _linkedEntity;
        Spawn(_data, _spawnPosition, _speed, _canBeSpectate, _despawnEffect, _propertiesData, _cosmetics);
    }
}
