using GooseGoosePlugin.Engine.AI;
using UnityEngine;

/// <summary>
/// The entity as the AI events and the map's data give it: its kind and id (the fields' other
/// names), its path, the item that activated it, where and how fast it spawns, whether it can be
/// watched, how it goes, and its properties and cosmetics.
/// </summary>
public partial class AIEntityData
{
    public AIEntityData()
    {
    }

    public EAIEntityType AIType { get => type; set => type = value; }

    public string UniqueId { get => uniqueId; set => uniqueId = value; }

    public Vector2[] Path;
    public EntityUID ActivationItemUid;
    public Vector2 SpawnPosition;
    public float Speed;
    public bool CanBeSpectated;
    public EAnimatedEffect DespawnEffect;
    public AIEntityPropertiesData Properties;
    public CosmeticsData Cosmetic;
}
