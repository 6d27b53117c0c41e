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

	/// <summary>How fast (units a second, in its column) a note falls; a stamped one leaves twice as fast.</summary>
	private const float Speed = 200f;

	/// <summary>
	/// A note falls down its column, under its stamp between activeHeight and failedHeight; past failedHeight it is
	/// lost. Stamped, it shows its stamp a moment, then leaves to the left and goes.
	/// </summary>
	private void FixedUpdate()
	{
		if (movingLeft)
		{
			if (Time.time < delayEndTime)
				return;
			transform.localPosition += Vector3.left * (Speed * 2f * Time.fixedDeltaTime);
			if (Time.time > delayEndTime + 1f)
				Destroy(gameObject);
			return;
		}
		transform.localPosition += Vector3.down * (Speed * Time.fixedDeltaTime);
		float height = transform.localPosition.y;
		inActiveRange = height <= activeHeight && height > failedHeight;
		if (height <= failedHeight)
			Destroy(gameObject);
	}

	/// <summary>The note is stamped: out of the stamp's reach, it waits a moment and leaves.</summary>
	public void Stamp()
	{
		inActiveRange = false;
		movingLeft = true;
		delayEndTime = Time.time + 0.3f;
	}

	/// <summary>Under its stamp from 300 units below the top of its column, lost past 400.</summary>
	public MoneyHandler()
	{
		activeHeight = -300f;
		failedHeight = -400f;
	}
	#endregion
}
