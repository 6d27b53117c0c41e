using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Puts gamepad selection, submit and cancel on a loot box and keeps its grid row in view.
/// </summary>
[RequireComponent(typeof(Objects.LevelLootBox))]
public class LootBoxGamepadSelector : MonoBehaviour, ISelectHandler, IDeselectHandler, ICancelHandler, ISubmitHandler
{
	private Objects.LevelLootBox levelLootBox;
	private OnMouseUp onMouseUp;
	private Color normalColor;
	private ScrollRect scrollRect;
	private int gridIndex;
	private int visibleRows;
	private int gridNumElements;

	/// <summary>
	/// The grid owner must call these setters before the first select, since scrolling reads all
	/// four values.
	/// </summary>
	public void SetGridIndex(int index) { gridIndex = index; }
	public void SetGridNumElements(int num) { gridNumElements = num; }
	public void SetVisibleRows(int rows) { visibleRows = rows; }
	public void SetScrollRect(ScrollRect rect) { scrollRect = rect; }

	private void Awake()
	{ //set component references
        levelLootBox = GetComponent<Objects.LevelLootBox>();
		onMouseUp = levelLootBox.MouseClickEvent.GetComponent<OnMouseUp>();
	}

	private void OnEnable()
	{
	}

	public void OnSelect(BaseEventData eventData)
	{
		RepositionScrollRect();

		// The pointer is hidden whenever a box gets selected.
		Cursor.visible = false; //never display mouse cursor
	}

	public void OnDeselect(BaseEventData eventData)
	{
	}

	private void OnDisable()
	{
	}

	public void OnCancel(BaseEventData eventData)
	{
		// 1 is the top of a vertical ScrollRect.
		scrollRect.verticalNormalizedPosition = 1; //restore scrollview position
	}

	public void OnSubmit(BaseEventData eventData)
	{
		// Submit takes the same path as a mouse click.
		onMouseUp.Submit(); //manually submit through OnMouseUp script
	}

	private void RepositionScrollRect()
	{
		//if gridIndex is not within the initially displayed rows move viewport
		if((gridIndex / levelLootBox.LootBoxManager.ColumnCount) >= visibleRows)
        {
			//always start by assuming we're setting the viewport based on the first element
			float firstIndex = 0f;

			float lastIndex = gridIndex;

			int indexToScrollTo = gridIndex;

			//fix scrollposition if the last row is selected, giving the illusion we're selecting a complete row
			if (lastIndex >= (gridNumElements - levelLootBox.LootBoxManager.ColumnCount))
			{ //if this is the last row being selected
				int columnCount = levelLootBox.LootBoxManager.ColumnCount;

				 //width of last row;
				int lastRowWidth = (gridNumElements % columnCount);

                if (lastRowWidth == 0)
                {
					lastRowWidth = columnCount;
                }

                if (gridIndex % levelLootBox.LootBoxManager.ColumnCount >= lastRowWidth)
                {
					lastIndex -= columnCount * 2; //sel to index x2 rows before

					firstIndex = gridIndex; //set first index to current index
                }
            }
			else
				firstIndex = lastIndex - ((visibleRows - 1) * levelLootBox.LootBoxManager.ColumnCount);

			// The first shown row is measured against the rows that can scroll past the top.
			// For example, with 4 columns, 20 elements, 2 visible rows and index 9:
			// firstIndex 5, first row 1, 1 - 1/3 = 0.67.
			float totalRows = Mathf.Ceil((float)gridNumElements / levelLootBox.LootBoxManager.ColumnCount);
			scrollRect.verticalNormalizedPosition = 1f - Mathf.Floor(firstIndex / levelLootBox.LootBoxManager.ColumnCount) / (totalRows - visibleRows);
		}
	}
}
