using System.Collections.Generic;
using UnityEngine;

/// <summary>The weapons' catalogue by type and variant, and the placing of a weapon in the world.</summary>
public partial class WeaponsManager
{
	[SerializeField]
	private List<WeaponData> weapons = new List<WeaponData>();

	public WeaponData GetWeaponByTypeAndVariant(EWeapons _type, int _variant)
	{
		return this.weapons.Find(w => w.type == _type && w.variant == _variant);
	}

	/// <summary>
	/// Places the weapon's prefab (loaded from its path; an empty object when there is none) at the
	/// given position, owned by the key and actor given, in the zone given.
	/// </summary>
	public static WeaponObjectController InstantiateNewWeaponObjectController(EWeapons _type, string _prefabPath, int _versionID, string _ownerKey, int _ownerActorNumber, Vector3? _position, int _zone, bool _interactive)
	{
		GameObject prefab = Resources.Load<GameObject>(_prefabPath);
		GameObject weaponObject = prefab != null ? Object.Instantiate(prefab) : new GameObject(_prefabPath);
		if (_position.HasValue)
		{
			weaponObject.transform.position = _position.Value;
		}
		WeaponObjectController controller = weaponObject.GetComponent<WeaponObjectController>();
		if (controller == null)
		{
			controller = weaponObject.AddComponent<WeaponObjectController>();
		}
		if (controller.InteractiveCollider == null)
		{
			CircleCollider2D collider = weaponObject.AddComponent<CircleCollider2D>();
			collider.isTrigger = true;
			controller.SetInteractiveCollider(collider);
		}
		controller.weapon = _type;
		controller.versionID = _versionID;
		controller.ownerKey = _ownerKey;
		controller.ownerActorNumber = _ownerActorNumber;
		controller.zone = _zone;
		controller.SetInteractionActivation(_interactive);
		return controller;
	}
}
