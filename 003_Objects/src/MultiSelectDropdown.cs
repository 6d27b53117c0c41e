/*
 * Turns a TMP_Dropdown into a multi-select list that keeps a sorted, duplicate-free list of
 * selected indices and reads checked state from MultiSelectToggle components on the item list's
 * children. On the first enable it sets up its fields, and two frames later it removes any
 * "Dropdown List" child left behind. Each time the list is built it fetches the DropdownHelper
 * again. Item clicks go through OnItemClicked, which updates the selection and then rebinds the
 * toggles a frame later. In that rebind, child 0 acts as Select All and every other child calls
 * OnItemClicked. A transparent blocker and cancel events both close the list through Hide.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

public partial class MultiSelectDropdown : TMP_Dropdown
{
    /// <summary>
    /// Fetched from DropdownHelper.Get(this) in Initialize and fetched again in CreateDropdownList
    /// each time a list is built.
    /// </summary>
    private DropdownHelper dropdownHelper;
    private TMP_Text dropdownLabel;
    private List<DropdownItem> currentItems;

    /// <summary>
    /// All selected indices, sorted in ascending order.
    /// </summary>
    private List<int> selectedIndices;

    /// <summary>
    /// If true, the OnValueChanged event should be suppressed in the sense that
    /// this event is not invoked.
    /// </summary>
    private bool supressCallback;

    /// <summary>
    /// Lets Initialize run only on the first OnEnable, so the selection survives disabling and
    /// enabling the object.
    /// </summary>
    private bool init;

    private void Initialize()
    {
        dropdownHelper = DropdownHelper.Get(this).Init();
        // The template must contain Viewport/Content/Item/Item Label; otherwise Find returns null
        // and GetComponent throws.
        dropdownLabel = template.Find("Viewport/Content/Item/Item Label").GetComponent<TMP_Text>();
        currentItems = new List<DropdownItem>();
        selectedIndices = new List<int>();
        if (captionText == null)
        {
            // Falls back to the first direct child named "Label" when no caption text is assigned.
            for (int i = 0; i < transform.childCount; ++i)
            {
                Transform child = transform.GetChild(i);
                if (child.name == "Label")
                {
                    captionText = child.GetComponent<TMP_Text>();
                    break;
                }
            }
        }
        init = true;
    }

    protected override void OnEnable()
    {
        if (!init)
            Initialize();
        // The fields are initialized before base.OnEnable runs, and the cleanup coroutine starts
        // only after that.
        base.OnEnable();
        StartCoroutine(C_OnEnable());
    }

    private IEnumerator C_OnEnable()
    {
        // Two null yields delay the checks below by two frames.
        for (int j = 0; j < 2; ++j)
            yield return null;
        if (template == null)
        {
            Debug.LogError(name + " Template is not set");
            yield break;
        }
        if (!gameObject.activeInHierarchy)
            yield break;
        Transform dropdown = transform.Find("Dropdown List");
        if (dropdown != null)
        {
            // Destroy is deferred to the end of the frame, so the extra yield waits until the old
            // list is gone.
            Destroy(dropdown.gameObject);
            yield return null;
        }
    }

    /// <summary>
    /// Creates the dropdown list and rebinds the dropdownHelper afterwards.
    /// </summary>
    /// <param name="template"></param>
    /// <returns></returns>
    protected override GameObject CreateDropdownList(GameObject template)
    {
        GameObject dropdownList = base.CreateDropdownList(template);

        // here we add the rebind.
        dropdownHelper = DropdownHelper.Get(this).Init();

        return dropdownList;
    }

    protected override void DestroyDropdownList(GameObject dropdownList)
    {
        base.DestroyDropdownList(dropdownList);
    }

    /// <summary>
    /// Builds a full-canvas, invisible button one sorting order below the template's canvas, so a
    /// click outside the list calls Hide. For example, a template canvas at order 5 puts the
    /// blocker at 4. The template must have a Canvas component.
    /// </summary>
    protected override GameObject CreateBlocker(Canvas rootCanvas)
    {
        // Create blocker GameObject.
        GameObject blocker = new GameObject("Blocker");
        blocker.transform.SetParent(rootCanvas.transform, false);

        // Setup blocker RectTransform to cover entire root canvas area.
        RectTransform blockerRect = blocker.AddComponent<RectTransform>();
        blockerRect.anchorMin = Vector2.zero;
        blockerRect.anchorMax = Vector2.one;
        blockerRect.sizeDelta = Vector2.zero;

        // Setup sorting
        Canvas blockerCanvas = blocker.AddComponent<Canvas>();
        blockerCanvas.overrideSorting = true;
        Canvas dropdownCanvas = template.GetComponent<Canvas>();
        dropdownCanvas.overrideSorting = true;
        blockerCanvas.sortingOrder = dropdownCanvas.sortingOrder - 1;

        // Add a transparent image and keep the blocker active.
        Image blockerImage = blocker.AddComponent<Image>();
        // Alpha 0 hides the image, but the Image still gives the GraphicRaycaster a graphic to
        // hit.
        blockerImage.color = new Color32(200, 200, 200, 0);
        blocker.SetActive(true);

        blocker.AddComponent<GraphicRaycaster>();
        Button blockerButton = blocker.AddComponent<Button>();
        blockerButton.onClick.AddListener(Hide);
        return blocker;
    }

    /// <summary>
    /// Hides the dropdown when a cancel event is received.
    /// </summary>
    /// <param name="eventData"></param>
    public override void OnCancel(BaseEventData eventData)
    {
        Hide();
    }

    /// <summary>
    /// Gets the dropdown through the DropdownHelper on its parent and casts it to
    /// MultiSelectDropdown. The parent must carry that helper, and the dropdown it returns must be
    /// of this type.
    /// </summary>
    protected class MultiSelectCancel : MonoBehaviour, ICancelHandler
    {
        public void OnCancel(BaseEventData eventData)
        {
            ((MultiSelectDropdown) this.transform.parent.GetComponent<DropdownHelper>().GetDropdown()).HideDropdown();
        }
    }

    /// <summary>
    /// Rebind the MultiSelectToggles to the items.
    ///
    /// Rebinding is necessary since the MultiSelectToggle of each item calls
    /// 'OnItemClicked' with a specific index -> if this method is only called
    /// once with some newly generated item list we get errors as we would only
    /// load finished assets.
    /// </summary>
    private IEnumerator RebindTogglesNextFrame()
    {
        yield return null;
        for (int i = 0; i < itemList.transform.childCount; ++i)
        {
            int currentIndex = i;
            Item itemcomponent = itemList.transform.GetChild(i).GetComponent<Item>();
            // The first item is the Select All toggle
            if (i == 0)
            {
                MultiSelectToggle multiSelectToggle = itemcomponent.GetComponent<MultiSelectToggle>();
                multiSelectToggle.OnValueChangedCallback += (isOn) =>
                {
                    if (isOn)
                    {
                        for (int j = 0; j < itemList.transform.childCount; ++j)
                        {
                            Item checkitemcomponent = itemList.transform.GetChild(j).GetComponent<Item>();
                            MultiSelectToggle checkmultiSelectToggle =
                                checkitemcomponent.GetComponent<MultiSelectToggle>();
                            // When Select All is switched on, toggles of active items are forced
                            // on and toggles of inactive items are forced off. When it is switched
                            // off, no toggles change before SetValues runs.
                            bool oActive = checkitemcomponent.gameObject.activeInHierarchy;
                            if (!checkmultiSelectToggle.isOn && oActive)
                                checkmultiSelectToggle.isOn = true;
                            else if (checkmultiSelectToggle.isOn && !oActive)
                                checkmultiSelectToggle.isOn = false;
                        }
                    }

                    this.SetValues(this.selectedIndices);
                };
                itemcomponent.callback = null;
            }
            else
            {
                itemcomponent.callback = this.OnItemClicked;
            }
        }
    }

    /// <summary>
    /// This method is called when an item is clicked.
    /// </summary>
    /// <param name="index"></param>
    /// <param name="isOn"></param>
    private void OnItemClicked(int index, bool isOn)
    {
        // The selection is updated right away, but the toggles are rebound one frame later by the
        // coroutine.
        AddOrRemoveIndex(index, isOn);
        this.StartCoroutine(RebindTogglesNextFrame());
    }

    private void SelectFirstActiveIndex()
    {
    }

    private bool AreAllValuesButSelectAllSelected()
    {
        // Starts as false when NumberOfEnabledItems returns 0. Child 0 is skipped, inactive
        // children are ignored, and any active toggle that is off makes the result false.
        bool allSelected = this.NumberOfEnabledItems() != 0;
        for (int index = 1; index < this.itemList.transform.childCount; ++index)
        {
            MultiSelectToggle toggle = this.itemList.transform.GetChild(index).GetComponent<MultiSelectToggle>();
            if (toggle.gameObject.activeInHierarchy && !toggle.isOn)
                allSelected = false;
        }

        return allSelected;
    }

    private void UpdateLabels()
    {
    }

    private void AddOrRemoveIndex(int index, bool add)
    {
        // Adds by appending and re-sorting, and skips duplicates. For example, [1,4] plus 2 gives
        // [1,2,4], and adding 4 again changes nothing. Removing an absent index also changes
        // nothing.
        if (add)
        {
            if (!selectedIndices.Contains(index))
            {
                selectedIndices.Add(index);
                selectedIndices.Sort();
            }
        }
        else
            selectedIndices.Remove(index);
    }

    public void SetValues(List<int> values)
    {
    }

    public bool IsIndexSelected(int index)
    {
        // Item index i lives at child i+1 because child 0 is Select All, so index 0 reads child 1.
        Item itemcomponent = itemList.transform.GetChild(index + 1).GetComponent<Item>();
        return itemcomponent.GetComponent<MultiSelectToggle>().isOn;
    }

    public List<int> GetSelectedValues()
    {
        List<int> intList = new List<int>();
        // Walks from the last child down to child 1 and maps child i to value i-1, so the result
        // is descending. For example, with children 1 and 3 on, the result is [2, 0].
        for (int index = itemList.transform.childCount - 1; index > 0; --index)
        {
            Item itemcomponent = itemList.transform.GetChild(index).GetComponent<Item>();
            MultiSelectToggle multiSelectToggle = itemcomponent.GetComponent<MultiSelectToggle>();
            if (multiSelectToggle.isOn)
                intList.Add(index - 1);
        }

        return intList;
    }

    public bool HasMultipleSelections()
    {
        // True only when the stored list holds three or more indices.
        return selectedIndices != null && selectedIndices.Count > 2;
    }

    public bool CanCloseDropdown()
    {
        // Requires at least one child in the item list and a positive NumberOfEnabledItems.
        return itemList.transform.childCount > 0 && NumberOfEnabledItems() > 0;
    }

    /// <summary>
    /// Called by MultiSelectCancel to close the list.
    /// </summary>
    public void HideDropdown()
    {
        Hide();
    }
}
