/*
 * Keeps a list of spectatable entities and the current target, which wraps one controller
 * reference.
 */
using System.Collections.Generic;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;

namespace Handlers.GameHandlers;

public partial class SpectateHandler : MonoBehaviour
{
	public struct Target
	{
		public EntityReference controller;
	}

	private List<EntityReference> spectatableList;

	/// <summary>
	/// Target is a struct, so assigning it to or from this field copies the value rather than
	/// sharing it.
	/// </summary>
	private Target current;
}
