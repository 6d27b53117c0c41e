using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;

/// <summary>
/// The local player's own state in the match: whether they are the monster, whether their game is over,
/// and their stamina. It lives on the local player's object, so its transform is where the player stands.
/// </summary>
public class PlayerStatus : MonoBehaviour
{
	private static PlayerStatus instance;

	public bool IsMonster;

	public bool gameOver;

	public float maxStamina = 100f;

	public float stamina = 100f;

	/// <summary>The local player's status, added to their object on first use; without a local player, on an object of its own.</summary>
	public static PlayerStatus Instance
	{
		get
		{
			if (instance == null)
			{
				PlayableEntity local = PlayableEntity.Instance;
				if (local == null)
				{
					instance = StaticInstanceHandler<PlayerStatus>.Instance;
				}
				else if (!local.TryGetComponent(out instance))
				{
					instance = local.gameObject.AddComponent<PlayerStatus>();
				}
			}
			return instance;
		}
	}

	/// <summary>Takes the amount from the stamina, which does not go below zero.</summary>
	public void ConsumeStamina(float _amount)
	{
		this.stamina = Mathf.Max(0f, this.stamina - _amount);
	}
}
