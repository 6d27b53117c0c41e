using System.Collections.Generic;

/// <summary>A UI volume and the modifiers that other objects put on it, by source.</summary>
public class GameClientUIVolume
{
	public readonly Dictionary<object, float> ExternalModificators = new Dictionary<object, float>();

	public void RemoveAllExternalModificatorsFor(object source)
	{
		ExternalModificators.Remove(source);
	}
}
