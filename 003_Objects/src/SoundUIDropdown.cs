/*
 * A TMP_Dropdown holding a serialized selection sound choice; when destroyed it stops the
 * UISoundManager sound source.
 */
using TMPro;
using UnityEngine;

public class SoundUIDropdown : TMP_Dropdown
{
    [SeparatorAttribute("SoundUIDropdown", true)]
    [SerializeField] private ESoundUI selectedSound;

    protected override void Awake()
    {
        base.Awake();
    }
    
    protected override void OnDestroy()
    {
        UISoundManager.instance.UISoundSource.Stop();
    }

}
