/// <summary>The actions a shop dependency can take on an item (the claw waits out a timeout).</summary>
public enum DependencyAction
{
	Timeout
}
