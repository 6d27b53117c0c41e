using System.Collections;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;

/// <summary>The state of the force field around an entity (a dot of it players can reach, or none).</summary>
public enum ForceFieldState
{
	None,
	DotAccessible
}

/// <summary>
/// What an AI entity shows and how players meet it: the interactive part players trigger, its
/// collider (which can be locked off), its icons, its force field, its auras, and its bits.
/// </summary>
public partial class AIController
{
	/// <summary>Bits of the entity's state, by index, and whether it kills unseen.</summary>
	public class PropertiesBits
	{
		private readonly System.Collections.Generic.HashSet<int> setBits = new System.Collections.Generic.HashSet<int>();

		public bool HasKillerStealth;

		public bool GetBit(int index) => setBits.Contains(index);

		public void SetBit(int index, bool value)
		{
			if (value) setBits.Add(index);
			else setBits.Remove(index);
		}
	}

	[SerializeField]
	public InteractiveAI interactiveAI;

	[SerializeField]
	private Collider2D interactiveCollider;

	public ForceFieldState currentForceFieldState;

	public readonly PropertiesBits pm = new PropertiesBits();

	/// <summary>The icons shown over the entity, in SetUIIcon's order.</summary>
	public readonly bool[] UIIcons = new bool[5];

	private bool interactiveColliderLocked;

	public bool IsExplorationPaused { get; private set; }

	public Collider2D InteractiveCollider => interactiveCollider;

	/// <summary>Whether the entity faces right.</summary>
	public bool IsRight => base.FacingRight;

	public void SetUIIcon(bool _icon0, bool _icon1, bool _icon2, bool _icon3, bool _icon4)
	{
		this.UIIcons[0] = _icon0;
		this.UIIcons[1] = _icon1;
		this.UIIcons[2] = _icon2;
		this.UIIcons[3] = _icon3;
		this.UIIcons[4] = _icon4;
	}

	/// <summary>A locked interactive collider stays off.</summary>
	public void LockInteractiveCollider(bool _locked)
	{
		this.interactiveColliderLocked = _locked;
		if (_locked && this.interactiveCollider != null)
		{
			this.interactiveCollider.enabled = false;
		}
	}

	public bool IsInteractiveColliderLocked => this.interactiveColliderLocked;

	/// <summary>A paused entity drops its path and stands still.</summary>
	public void PauseExploration(bool _pause)
	{
		this.IsExplorationPaused = _pause;
		if (_pause)
		{
			this.currentTargetPositions = null;
			if (base.Rigidbody != null)
			{
				base.Rigidbody.velocity = Vector2.zero;
			}
		}
	}

	/// <summary>Gives the entity the booster's dark aura for the time given.</summary>
	public void ActivateDarkAura(EBoosters _booster, float _duration, PlayableEntity _source, int _variant)
	{
		base.Boosters.ChangeDarkAura(_booster, _duration);
	}

	/// <summary>Plays the appear effect where the entity stands.</summary>
	public void DemonAppear(EAnimatedEffect _effect)
	{
		AnimatedEffects effects = Object.FindObjectOfType<AnimatedEffects>();
		if (effects != null)
		{
			effects.Play(_effect, base.transform.position);
		}
	}

	/// <summary>Shows the entity's sprites over everything around it.</summary>
	public void PutSpriteOnFront()
	{
		foreach (SpriteRenderer sprite in base.GetSpriteRenderers())
		{
			sprite.enabled = true;
			sprite.sortingOrder = short.MaxValue;
		}
	}
}
