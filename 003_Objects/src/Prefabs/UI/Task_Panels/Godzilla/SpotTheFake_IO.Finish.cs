using UnityEngine;

namespace Prefabs.UI.Task_Panels.Godzilla
{
	public partial class SpotTheFake_IO
	{
		[SerializeField] private VRCybersphereDrillViewer vrCybershpereDrillViewer;
		[SerializeField] private PlayerStickman playerStickman;
	}

	/// <summary>The VR build's view of the drill: it tells its listeners the task is done, and closes.</summary>
	public class VRCybersphereDrillViewer : MonoBehaviour
	{
		[SerializeField] private UnityEngine.Events.UnityEvent onComplete = new UnityEngine.Events.UnityEvent();

		public void OnComplete()
		{
			onComplete.Invoke();
			gameObject.SetActive(false);
		}
	}

	/// <summary>The little figure of the player standing in a panel; it walks off screen once the task is done.</summary>
	public class PlayerStickman : MonoBehaviour
	{
		[SerializeField] private Vector2 offScreenPosition = new Vector2(0f, -2000f);

		public void TaskIsCompleted() => ((RectTransform)transform).anchoredPosition = offScreenPosition;
	}
}
