/// <summary>
/// The turn logic's own step, apart from the seats' steps.
/// </summary>
public partial class CardGameLogic
{
	/// <summary>Where the table's handling of the round is.</summary>
	public ActionState actionState;

	/// <summary>The table's state is about to change: the round's step starts over.</summary>
	public void OnStateChange()
	{
		this.actionState = ActionState.Start;
		this.forcedCard = false;
	}
}
