/// <summary>What a grid takes its elements from: the children of a layout group, or the object's own children.</summary>
public enum GameObjectType
{
	CHILDREN,
	LAYOUTGROUP
}
