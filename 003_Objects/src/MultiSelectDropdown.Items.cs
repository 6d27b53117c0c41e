using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The open list's items: child 0 of the item list is Select All, child i (i &gt; 0) is option i - 1; a
/// value is a child index, so 0 stands for Select All (no filter).
/// </summary>
public partial class MultiSelectDropdown : TMPro.TMP_Dropdown
{
    private GameObject itemList => transform.Find("Dropdown List/Viewport/Content")?.gameObject;

    /// <summary>The value last clicked or set, 0 for none.</summary>
    public int clickedValue;

    public List<int> clickedValues
    {
        get
        {
            var values = new List<int>();
            var list = itemList;
            for (int i = 1; list != null && i < list.transform.childCount; ++i)
                if (list.transform.GetChild(i).GetComponent<MultiSelectToggle>().isOn)
                    values.Add(i);
            return values;
        }
    }

    /// <summary>Turns the item with this value on, keeping the others as they are.</summary>
    public void SetValue(int value)
    {
        clickedValue = value;
        var list = itemList;
        if (list != null && value >= 0 && value < list.transform.childCount)
            list.transform.GetChild(value).GetComponent<MultiSelectToggle>().isOn = true;
    }

    private int NumberOfEnabledItems()
    {
        int count = 0;
        var list = itemList;
        for (int i = 1; list != null && i < list.transform.childCount; ++i)
            if (list.transform.GetChild(i).gameObject.activeInHierarchy)
                ++count;
        return count;
    }

    /// <summary>An item of the list: tells its callback its option index and new state when its toggle changes.</summary>
    protected class Item : MonoBehaviour
    {
        public Action<int, bool> callback;

        private void Awake()
        {
            GetComponent<MultiSelectToggle>().OnValueChangedCallback += isOn =>
            {
                if (isOn) GetComponentInParent<MultiSelectDropdown>().clickedValue = transform.GetSiblingIndex();
                callback?.Invoke(transform.GetSiblingIndex() - 1, isOn);
            };
        }
    }
}
