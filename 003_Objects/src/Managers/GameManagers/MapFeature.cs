using System;
using UnityEngine;

namespace Managers.GameManagers
{
	/// <summary>
	/// A feature of a map (fog, teleporters, airlock...) that the map's manager lists and switches on
	/// and off by its identifier, on every client.
	/// </summary>
	public abstract class MapFeature : MonoBehaviour
	{
		/// <summary>
		/// The feature's title and description as shown in the sandbox's map feature list.
		/// </summary>
		[Serializable]
		public class UIInfo
		{
			public string title;
			public string description;
		}

		[Header("Map Feature")]
		[SerializeField] private EMapFeature featureIdentifier;
		[SerializeField] private UIInfo uiInfo = new UIInfo();

		public EMapFeature GetFeatureIdentifier => featureIdentifier;

		public UIInfo GetUIInfo => uiInfo;

		public bool IsEnabled { get; set; }

		/// <summary>
		/// Applies an enabled state (read from the map data or replicated): runs the enable or disable
		/// hook, then the replication hook.
		/// </summary>
		public void SetFeature(bool isEnabled)
		{
			IsEnabled = isEnabled;
			if (isEnabled)
				OnFeatureEnable();
			else
				OnFeatureDisable();
			OnReplication(isEnabled);
		}

		public virtual void OnFeatureEnable()
		{
		}

		public virtual void OnFeatureDisable()
		{
		}

		public virtual void OnReplication(bool isEnabled)
		{
		}

		public virtual void OnMeetingStart()
		{
		}

		public virtual void OnRoundStart()
		{
		}
	}
}
