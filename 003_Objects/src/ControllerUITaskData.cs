/*
 * Holds the list of controller task UI entries, looked up by key.
 */
using System.Collections.Generic;
using UnityEngine;

public class ControllerUITaskData : RaldeTra
{
    public List<ControllerUI> UIList = new List<ControllerUI>();

    /// <summary>
    /// Scans the whole list, so with duplicate keys the last match wins; no match gives default.
    /// </summary>
    public ControllerUI GetUI(string key) {
        ControllerUI result = default;

        for (int i = 0; i < UIList.Count; i++) {
            var info = UIList[i];
            if (info.key != key) {
                continue;
            }
            result = info;
        }

        return result;
    }
}
