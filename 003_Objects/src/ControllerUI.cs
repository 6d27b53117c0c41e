using UnityEngine;

/// <summary>
/// Serialized by Unity; renaming a field loses data stored in existing assets.
/// </summary>
[System.Serializable]
public partial struct ControllerUI
{
	public string id;
	public GameObject prefab;
	public ControllerUITranslation translation;

	/// <summary>The id that GetUI looks entries up by.</summary>
	public string key => id;
}
