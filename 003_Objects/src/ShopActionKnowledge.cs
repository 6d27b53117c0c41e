using System;
using System.Collections.Generic;

/// <summary>What the shop knows of one kind of dependency: its type, and the actions on for it.</summary>
[Serializable]
public class ShopActionKnowledge
{
	public DependencyTypeReference dependencyType = new DependencyTypeReference();

	public List<DependencyAction> enabledActions = new List<DependencyAction>();
}
