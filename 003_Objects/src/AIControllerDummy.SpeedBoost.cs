/// <summary>
/// Whether the dummy stands in a carnival speed-boost area (set by DummyTriggerCollider).
/// </summary>
public partial class AIControllerDummy
{
	public bool speedBoosted;
}
