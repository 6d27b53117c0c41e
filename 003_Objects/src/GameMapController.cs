using System;
using System.Collections.Generic;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;

/// <summary>
/// The game map: the entities tracked on it (a decoy among them) and the force fields drawn on it,
/// by entity key.
/// </summary>
public class GameMapController : MonoBehaviour
{
	public enum EntityType
	{
		Player,
		Dummy
	}

	/// <summary>The entities the map follows, by key.</summary>
	public class Tracker
	{
		public class Target
		{
			public Transform transform;
			public Sprite icon;
			public EntityType type;
		}

		public readonly Dictionary<string, Target> Targets = new Dictionary<string, Target>();

		public void AddTarget(string key, Transform transform, Sprite icon, EntityType type)
		{
			Targets[key] = new Target { transform = transform, icon = icon, type = type };
		}

		public void RemoveTarget(string key)
		{
			Targets.Remove(key);
		}
	}

	[Serializable]
	public class ForceField
	{
		public string key;
		public Animator animator;
	}

	[SerializeField]
	private List<ForceField> forceFields = new List<ForceField>();

	public readonly Tracker EntityTracker = new Tracker();

	/// <summary>The key of the decoy shown on the map; null when none is.</summary>
	public string ActiveDummyKey { get; private set; }

	/// <summary>The entity the shown decoy stands for, and the map layer its icon is drawn on.</summary>
	public PlayableEntity ActiveDummyEntity { get; private set; }
	public int ActiveDummyLayer { get; private set; }

	public void UpdateDummyPositionOnMap(string key, PlayableEntity entity, int layer)
	{
		ActiveDummyKey = key;
		ActiveDummyEntity = entity;
		ActiveDummyLayer = layer;
	}

	public Animator GetForceFieldAnimatorByKey(string key)
	{
		ForceField field = forceFields.Find(f => f.key == key);
		return field != null ? field.animator : null;
	}
}
