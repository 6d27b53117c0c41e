using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The lounge around the card table: the figures standing at it (members of the room online, the
/// local animals offline), the seat records the table is built from, and the table's options.
/// </summary>
public partial class CardGame
{
	/// <summary>A figure standing at the table: a room member's, with its user, colour and place.</summary>
	public class Frame : MonoBehaviour
	{
		public bool isActive = true;

		public string user_id;

		public string user_name;

		public int colorId;

		public int position_index;

		/// <summary>How far the member read the table's news; 0 is nothing.</summary>
		public int read_status;

		public void SetVisualsActive(bool active)
		{
			foreach (Renderer visual in this.GetComponentsInChildren<Renderer>(true))
			{
				visual.enabled = active;
			}
		}

		/// <summary>Takes the figure's extra bodies (the buttons over it) off, keeping the first.</summary>
		public void DeleteBody()
		{
			foreach (SpriteButton body in this.GetComponentsInChildren<SpriteButton>(true).Skip(1))
			{
				Object.Destroy(body.gameObject);
			}
		}

		/// <summary>Takes the animals following the figure off, keeping the figure's own.</summary>
		public void deleteAnimals() => this.DeleteBody();

		/// <summary>Back to a figure with no news read and its visuals on.</summary>
		public void ResetPlayer()
		{
			this.read_status = 0;
			this.isActive = true;
			this.SetVisualsActive(true);
		}
	}

	/// <summary>A local player's figure, for games played on this machine.</summary>
	public class Player : Frame
	{
		public static readonly List<Player> all = new List<Player>();

		public int animal_id;

		public static Player Instance => all.FirstOrDefault();

		/// <summary>How many local figures are in play.</summary>
		public static int allActive => all.Count(p => p != null && p.isActive);

		private void OnEnable() => all.Add(this);

		private void OnDisable() => all.Remove(this);
	}

	/// <summary>A figure the table is dealt to.</summary>
	public class PlayerInfo
	{
		public Frame player;
	}

	/// <summary>The table's options.</summary>
	public enum SingleOption
	{
		QueueSubmitSurveillance,
		ControllerJoystickInput
	}

	/// <summary>The table's options, as the player set them (player prefs).</summary>
	public static class Settings
	{
		public static bool GetBool(SingleOption option) => PlayerPrefs.GetInt("CardGame." + option, 0) == 1;
	}
}
