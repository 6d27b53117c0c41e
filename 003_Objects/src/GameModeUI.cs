/*
 * A Unity component that exposes its serialized timer and counter text labels as read-only
 * properties, so they are assigned only in the inspector.
 */
using TMPro;
using UnityEngine;

public class GameModeUI : MonoBehaviour
{
	[SerializeField]
	private TextMeshProUGUI timer;

	[SerializeField]
	private TextMeshProUGUI counter;

	public TextMeshProUGUI Timer
	{
		get
		{
			return timer;
		}
	}

	public TextMeshProUGUI Counter
	{
		get
		{
			return counter;
		}
	}
}
