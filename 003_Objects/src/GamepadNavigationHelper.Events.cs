using UnityEngine.Events;
using UnityEngine.EventSystems;

public partial class GamepadNavigationHelper : IPointerEnterHandler
{
	/// <summary>Whether the pointer entering the item selects it, as the gamepad would.</summary>
	public bool takeSelectedStateOnPointerEnter;

	/// <summary>Raised when navigation selects the item, and when it leaves it.</summary>
	public UnityEvent OnNavSel = new UnityEvent();
	public UnityEvent OnNavDes = new UnityEvent();

	public void NavigationSelect() => OnNavSel.Invoke();

	public void NavigationDeselect() => OnNavDes.Invoke();

	public void OnPointerEnter(PointerEventData eventData)
	{
		if (takeSelectedStateOnPointerEnter)
			NavigationSelect();
	}
}
