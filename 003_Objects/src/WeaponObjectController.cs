using UnityEngine;

/// <summary>
/// A weapon placed in the world: who owns it, in which zone, and whether players can pick it up
/// (through its interactive collider).
/// </summary>
public class WeaponObjectController : MonoBehaviour
{
	[SerializeField]
	private Collider2D interactiveCollider;

	public EWeapons weapon;
	public int versionID;
	public string ownerKey;
	public int ownerActorNumber;
	public int zone;

	public bool IsInteractionActive { get; private set; }

	public Collider2D InteractiveCollider => interactiveCollider;

	public void SetInteractionActivation(bool _active)
	{
		this.IsInteractionActive = _active;
	}

	public void SetInteractiveCollider(Collider2D _collider)
	{
		this.interactiveCollider = _collider;
	}
}
