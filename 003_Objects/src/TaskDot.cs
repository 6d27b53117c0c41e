using UnityEngine;

/// <summary>A dot of a connect-the-dots task: its index, whether it sits in the top frame, and whether it is selected.</summary>
public class TaskDot : MonoBehaviour
{
	public int Index;

	public bool TopFrame;

	public bool Selected;
}
