using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The scene's button-puzzle events: success is raised when a button puzzle is solved.
/// </summary>
public class ButtonsManager : MonoBehaviour
{
	public UnityEvent success = new UnityEvent();

	public static ButtonsManager instance => StaticInstanceHandler<ButtonsManager>.Instance;
}
