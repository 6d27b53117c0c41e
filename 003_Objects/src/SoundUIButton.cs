/*
 * A Button holding a serialized click sound choice; when destroyed it stops the UISoundManager
 * sound source.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundUIButton : Button
{
    [SeparatorAttribute("SoundUIButton", true)]
    [SerializeField] private ESoundUI clickedSound;

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void OnDestroy()
    {
        UISoundManager.instance.UISoundSource.Stop();
    }
}
