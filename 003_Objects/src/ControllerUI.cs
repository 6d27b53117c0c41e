using UnityEngine;

/// <summary>
/// Serialized by Unity; renaming a field loses data stored in existing assets.
/// </summary>
[System.Serializable]
public struct ControllerUI
{
	public string id;
	public GameObject prefab;
	public ControllerUITranslation translation;
}
