using UnityEngine;
using UnityEngine.UI;

/// <summary>A difficulty of the tutorial's filter: a toggle that tells the filter panel when it is switched.</summary>
public class DifficultyOptionHandler : MonoBehaviour
{
    [SerializeField] private int difficultyID;
    [SerializeField] private Toggle toggle;
    [SerializeField] private TutorialRoleFilterPanel panel;

    public int GetDifficultyID() => difficultyID;

    /// <summary>Shows the option selected or not, without telling the panel.</summary>
    public void SelectOption(bool selected) => toggle.SetIsOnWithoutNotify(selected);

    private void Awake()
    {
        toggle.onValueChanged.AddListener(isOn => panel.SelectDifficultyOption(this, isOn));
    }
}
