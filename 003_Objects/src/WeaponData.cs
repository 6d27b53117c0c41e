using System;

/// <summary>A weapon's variant: where its prefabs lie and which version it is.</summary>
[Serializable]
public class WeaponData
{
	public EWeapons type;
	public int variant;
	public string weaponsPrefabPath;
	public string weaponPrefabNamePlaced;
	public int versionID;
}
