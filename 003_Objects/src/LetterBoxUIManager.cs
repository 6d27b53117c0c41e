using System;
using UnityEngine;

/// <summary>
/// The cinematic letterbox bars of the gameplay UI; OnStateChange is raised each time they are shown or
/// hidden.
/// </summary>
public class LetterBoxUIManager : MonoBehaviour
{
	public static LetterBoxUIManager Instance => StaticInstanceHandler<LetterBoxUIManager>.Instance;

	public event Action OnStateChange;

	private bool isShown;

	public bool IsShown
	{
		get => this.isShown;
		set
		{
			if (this.isShown == value)
			{
				return;
			}
			this.isShown = value;
			this.OnStateChange?.Invoke();
		}
	}
}
