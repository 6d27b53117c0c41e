using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public partial class DropdownHelper : IPointerClickHandler
{
    /// <summary>The parent of the options shown while the dropdown is open.</summary>
    public Transform optionParent;

    /// <summary>Raised when the dropdown is clicked open.</summary>
    public Action onDropdownOpened;

    /// <summary>Makes one option an item, labelled by label(index, item).</summary>
    public void Configure<T>(IEnumerable<T> items, Func<int, T, string> label)
    {
        TMP_Dropdown dropdown = GetComponent<TMP_Dropdown>();
        dropdown.ClearOptions();
        int index = 0;
        foreach (T item in items) dropdown.options.Add(new TMP_Dropdown.OptionData(label(index++, item)));
        dropdown.RefreshShownValue();
    }

    public void OnPointerClick(PointerEventData eventData) => onDropdownOpened?.Invoke();
}
