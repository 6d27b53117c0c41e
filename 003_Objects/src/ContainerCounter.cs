/*
 * Shows the header only while the holder layout has children. The child count is polled each frame
 * and acted on only when it changes, and when the header turns on, the layout and canvases are
 * rebuilt at once so it is sized in the same frame.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ContainerCounter : MonoBehaviour
{
	public string text = "some text";

	public TextMeshProUGUI headerText;

	public GameObject headerContainer;
	public VerticalLayoutGroup holderContainer; 
	private int lastCount;
	
	void Awake()
	{
		// -1 never matches a child count, so the first Update always applies the header state.
		lastCount = -1;
		Update();
	}

	void Update()
	{
		if (lastCount != holderContainer.transform.childCount)
		{
			lastCount = holderContainer.transform.childCount;
			headerContainer.gameObject.SetActive(lastCount != 0);
			if (headerContainer.gameObject.activeSelf)
			{
				LayoutRebuilder.ForceRebuildLayoutImmediate(headerContainer.GetComponent<RectTransform>());
				Canvas.ForceUpdateCanvases();
			}
		}
	}

	public void DisableHeaderIfRequestListContainer()
	{
		if (holderContainer.GetComponent<ObjectRequestsListsHandler>() != null)
		{
			headerContainer.SetActive(false);
		}
	}
}
