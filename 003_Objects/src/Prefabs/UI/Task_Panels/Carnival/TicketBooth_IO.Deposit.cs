using System.Collections;
using UnityEngine;

namespace Prefabs.UI.Task_Panels.Carnival;

public partial class TicketBooth_IO
{
	/// <summary>
	/// The ripped ticket sinks into the booth for the delay, then rises back to where it was; the
	/// task is done when it is back.
	/// </summary>
	private IEnumerator PlayDepositAnimation()
	{
		RectTransform rect = ticketObj.rectTransform;
		Vector2 start = rect.anchoredPosition;
		for (float time = 0f; time < TICKET_DELAY_TIME; time += Time.deltaTime)
		{
			rect.anchoredPosition += Vector2.down * TICKET_DOWN_SPEED;
			yield return null;
		}
		while (rect.anchoredPosition != start)
		{
			rect.anchoredPosition = Vector2.MoveTowards(rect.anchoredPosition, start, TICKET_UP_SPEED);
			yield return null;
		}
		CompleteAndClose();
	}
}
