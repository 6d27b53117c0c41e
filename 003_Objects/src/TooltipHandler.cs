using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The alerts shown to the player over the UI, each at the object it is about (or in the middle).
/// </summary>
public partial class TooltipHandler : MonoBehaviour
{
	public class Alert
	{
		public GameObject target;

		public string message;

		public bool important;
	}

	public static TooltipHandler Instance => StaticInstanceHandler<TooltipHandler>.Instance;

	public readonly List<Alert> alerts = new List<Alert>();

	/// <summary>Shows the alert; a unique one replaces the alerts already shown.</summary>
	public void AddAlert(GameObject target, string message, bool important = false, bool unique = false)
	{
		if (unique)
		{
			this.alerts.Clear();
		}
		this.alerts.Add(new Alert { target = target, message = message, important = important });
	}

	public void ClearAlerts()
	{
		this.alerts.Clear();
	}
}
