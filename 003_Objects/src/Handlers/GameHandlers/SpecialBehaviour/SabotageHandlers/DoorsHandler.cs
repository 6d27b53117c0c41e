/*
 * Declares door sabotage state: a static block flag shared by all instances, readable anywhere but
 * set only inside this class, plus door animators, lock flags, task names, AI colliders and
 * int-keyed animator groups.
 */
using System;
using UnityEngine;
using Utilities;

namespace Handlers.GameHandlers.SpecialBehaviour.SabotageHandlers;

public partial class DoorsHandler : MonoBehaviour
{
	private static bool isDoorSabotageBlocked;

	public static bool IsDoorSabotageBlocked
	{
		get => isDoorSabotageBlocked;
		private set
		{
			isDoorSabotageBlocked = value;
		}
	}

	public Animator[] doorAnimators;

	public bool[] doorsLocked;

	public bool[] doorsLockedSpecial;

	public string[] doorTasks;

	public AIDoor[] aiDoorColliders;

	[SerializeField]
	private SerializableDictionary<int, SerializableArray<Animator>> doorGroups;

	public float doorsClosingTime;

	private float currentDoorsClosingTime;

	private bool doorsClosed;

	public static readonly int DoorClosed;

	private bool[] doorsLockedRound;

	/// <summary>
	/// Serializable so Unity can save the colliders of each aiDoorColliders entry in the inspector.
	/// </summary>
	[Serializable]
	public class AIDoor
	{
		public Collider2D[] colliders;
	}
}
