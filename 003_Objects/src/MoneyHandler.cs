using UnityEngine;

/// <summary>
/// One banknote that moves along a column, until it is stamped or goes out of range.
/// </summary>
public class MoneyHandler : MonoBehaviour
{
	#region Is used in StampMoney
	public StampMoney parent;

	/// <summary>
	/// Public so StampMoney can tell whether this note may be stamped right now.
	/// </summary>
	public bool inActiveRange;

	public int targetColumn;

	private float activeHeight;

	private float failedHeight;

	private bool movingLeft;

	private float delayEndTime;

	private void FixedUpdate()
	{
	}

	public void Stamp()
	{
	}

	public MoneyHandler()
	{
	}
	#endregion
}
