/*
 * A Unity component that receives the EventSystem's select, deselect and cancel events for its own
 * GameObject. From the Inspector it takes a Graphic, a disableBackAction flag and four lists of
 * Selectable neighbours, one for each direction. It keeps a normal Color and its own Selectable in
 * unserialized fields.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public partial class SimpleUiHighlighter : MonoBehaviour, ISelectHandler, IEventSystemHandler, IDeselectHandler, ICancelHandler
{
	private void Awake()
	{
	}

	/// <summary>
	/// The normalColor field is a Color, and Unity converts a Color32 argument to Color implicitly.
	/// </summary>
	public void SetNormalColor(Color32 newColor)
	{
	}

	private void OnEnable()
	{
	}

	public void OnSelect(BaseEventData eventData)
	{
	}

	public void OnDeselect(BaseEventData data)
	{
	}

	private void OnDisable()
	{
	}

	public void OnCancel(BaseEventData eventData)
	{
	}

	[SerializeField]
	private Graphic graphic;
	[SerializeField]
	private bool disableBackAction;
	private Color normalColor;
	private Selectable thisSelectable;
	[Header("If any surrounding objects may be disabled at runtime, use these lists")]
	[SerializeField]
	private List<Selectable> possibleObjectsOnUp;
	[SerializeField]
	private List<Selectable> possibleObjectsOnDown;
	[SerializeField]
	private List<Selectable> possibleObjectsOnLeft;
	[SerializeField]
	private List<Selectable> possibleObjectsOnRight;
}
