using System;
using System.Runtime.CompilerServices;
using static GamepadCursor;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.UI;

public class CleanCryingStatue : DraggableTaskPanel, IGamepadCursor
{
	protected override void Awake()
	{
	}

	protected override void OnEnable()
	{
	}

	private void OnDisable()
	{
	}

	private void Update()
	{
	}

	public void PickUpCloth()
	{
	}

	public void ReleaseCloth()
	{
	}

	public void Wipe(Image _visual)
	{
	}

	private void CheckWinCondition()
	{
	}

	public void OnGamepadConnected()
	{
	}

	public void OnGamepadDisconnected(bool closingPanel)
	{
	}

	private CleanCryingStatue.WipeableElement GetWipeableElement(Image _visual)
	{
		return null;
	}

	[SerializeField]
	private GameObject cloth;

	[SerializeField]
	private CleanCryingStatue.WipeableElement[] stains;

	[SerializeField]
	private AudioClip[] audoClipWipes;

	/// <summary>
	/// Mouse and gamepad use separate wipe delays so each input can be tuned on its own.
	/// </summary>
	[Header("Mouse")]
	[SerializeField]
	private float delayToWipeAgain;

	[Header("Gamepad")]
	[SerializeField]
	private float delayToWipeAgainGamepad;

	[SerializeField]
	private float distanceToWipeAgainGamepad;

	private DraggableTaskPanel.DraggableItem clothItem;

	private Vector3 clothPos;

	/// <summary>
	/// Serializable, so each stain's trigger and visual images can be set in the inspector.
	/// </summary>
	[Serializable]
	public class WipeableElement
	{
		public Image Trigger
		{
			get
			{
				return null;
			}
		}

		public Image Visual
		{
			get
			{
				return null;
			}
		}

		[SerializeField]
		private Image trigger;

		[SerializeField]
		private Image visual;

		/// <summary>
		/// NonSerialized keeps per-stain wipe state out of the inspector and saved data, so it
		/// starts at its default value.
		/// </summary>
		[NonSerialized]
		public float lastWipeTime;

		[NonSerialized]
		public Vector2? lastWipePosition;
	}
}
