/*
 * Plain data holder for one player's state: public fields only, with no behaviour or checks.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using GameAnalyticsSDK;

namespace Handlers.GameHandlers.PlayerHandlers
{
	public class FowlPlayPlayerHandler
	{
		public Objects.FowlIdentity identity;

		public string target;

		public int notes;

		public bool isGhostOrDC;

		public int kills;
	}
}
