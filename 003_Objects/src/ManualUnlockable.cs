/*
 * A named UI Image that Unity serializes, so both fields can be set in the Inspector.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

[System.Serializable]
public class ManualUnlockable
{
    public string name;
    public Image ui;
}
