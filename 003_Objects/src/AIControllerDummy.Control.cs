using System;
using System.Collections;
using Handlers.GameHandlers.PlayerHandlers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The decoy's own parts: its prompt and button (spectate, or the player's options), its run data
/// for the UI, its colliders and animator, the player whose decoy it is, and the mesh agent that
/// moves it until a player takes it over.
/// </summary>
public partial class AIControllerDummy
{
	/// <summary>A button shown over the decoy: its click event and whether it can be pressed.</summary>
	public class TriggerButtonData
	{
		public readonly Button.ButtonClickedEvent onClick = new Button.ButtonClickedEvent();

		public bool Interactable = true;
	}

	/// <summary>The decoy's button and its text.</summary>
	public class DummyButtonUI
	{
		public readonly TriggerButtonData TriggerButton = new TriggerButtonData();

		public string TriggerButtonText;
	}

	/// <summary>What the UI reads of the decoy: where it stands, and for how long it has run.</summary>
	public class DummyUIData
	{
		public float cachedTransformPositionX;

		public float runTime;
	}

	[SerializeField]
	private ProximityPrompt proximityPrompt;

	[SerializeField]
	protected float detectionRange = 5f;

	[SerializeField]
	protected bool disableButtonOnProximity;

	[SerializeField]
	protected Animator dummyAnimator;

	public readonly DummyButtonUI ButtonUI = new DummyButtonUI();

	public readonly DummyUIData UIAIData = new DummyUIData();

	/// <summary>Whether the local player stands too far to spectate the decoy.</summary>
	protected bool distanceTooFar = true;

	/// <summary>The player entity listed under the decoy's key.</summary>
	protected PlayableEntity goose;

	/// <summary>Whether the mesh agent moves the decoy.</summary>
	public bool IsMeshAgentOn { get; private set; } = true;

	public bool IsReported { get; private set; }

	public bool IsMuted { get; private set; }

	public ProximityPrompt ProximityPrompt => this.proximityPrompt != null ? this.proximityPrompt : (this.proximityPrompt = base.gameObject.AddComponent<ProximityPrompt>());

	protected AIController aiController => this;

	protected BoxCollider2D[] colliders => base.GetComponents<BoxCollider2D>();

	protected TMP_Text playerNameText => base.PlayerName != null ? base.PlayerName.NameText : null;

	/// <summary>The mesh agent stops: the decoy drops its path and only moves when controlled.</summary>
	public void TurnOffMeshAgent()
	{
		this.IsMeshAgentOn = false;
		this.currentTargetPositions = null;
	}

	/// <summary>Waits until the decoy is spawned, then does the action.</summary>
	protected IEnumerator CWaitForStartupDone(Action _onDone)
	{
		while (!base.IsSpawned())
		{
			yield return null;
		}
		_onDone?.Invoke();
	}

	private void onPlayerReportingButtonPressed()
	{
		this.IsReported = true;
	}

	private void onUnmutingButtonPressed()
	{
		this.IsMuted = false;
	}
}
