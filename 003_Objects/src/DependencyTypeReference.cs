using System;

/// <summary>A dependency's type, kept by its name (as the shop's data holds it).</summary>
[Serializable]
public class DependencyTypeReference
{
	public string typeName;

	/// <summary>The type named; null when no such type is loaded.</summary>
	public Type GetDependencyType() => string.IsNullOrEmpty(typeName) ? null : Type.GetType(typeName);
}
