using System;
using System.Collections.Generic;

/// <summary>A shop item's dependencies: what is known of each kind, and which actions are on.</summary>
[Serializable]
public class ShopDependency
{
	public List<ShopActionKnowledge> actionKnowledges = new List<ShopActionKnowledge>();

	/// <summary>The knowledge of the first dependency type the predicate accepts; null when none does.</summary>
	public ShopActionKnowledge FindActionKnowledgeByActionType(Func<DependencyTypeReference, bool> predicate) =>
		actionKnowledges.Find(k => k != null && predicate(k.dependencyType));

	public bool GetActionKnowledgeEnabled(DependencyAction action, ShopActionKnowledge knowledge) =>
		knowledge != null && knowledge.enabledActions.Contains(action);
}
