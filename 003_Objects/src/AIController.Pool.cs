using GooseGoosePlugin.Engine.AI;
using UnityEngine;

/// <summary>
/// The AI as the AI manager pools and drives it: whether it was destroyed or may be reused,
/// whether it shows, and its moves and stops.
/// </summary>
public partial class AIController
{
	/// <summary>Whether the pool may spawn the AI again once it was despawned.</summary>
	[SerializeField] private bool canReuse = true;

	private bool isShown = true;

	/// <summary>Whether the AI is spawned (Spawn sets it, Despawn clears it).</summary>
	private bool spawned;

	public bool IsDestroyed() => this == null;

	public bool CanReuse() => canReuse;

	/// <summary>Whether the AI shows: setting it turns its renderers on or off.</summary>
	public bool visible
	{
		get => isShown;
		set
		{
			isShown = value;
			foreach (Renderer renderer in GetComponentsInChildren<Renderer>(true))
				renderer.enabled = value;
		}
	}

	public bool IsVisible() => isShown;

	/// <summary>The AI goes after the target, heading to the position.</summary>
	public void Move(Vector2 position, string targetId)
	{
		SetTargetId(targetId);
		NextPosition(position);
	}

	/// <summary>The AI stops for the reason: it despawns, with no despawn effect (the effect generated shows instead).</summary>
	public void Stop(EAIStopReason reason) => Despawn(reason, false);
}
