using UnityEngine;
using UnityEngine.UI;

/// <summary>A role of the tutorial's role filter: a toggle that tells the filter panel when it is switched.</summary>
public class RoleOptionHandler : MonoBehaviour
{
    [SerializeField] private int roleID;
    [SerializeField] private Toggle toggle;
    [SerializeField] private TutorialRoleFilterPanel panel;

    public int GetRoleID() => roleID;

    /// <summary>Shows the option selected or not, without telling the panel.</summary>
    public void SelectOption(bool selected) => toggle.SetIsOnWithoutNotify(selected);

    private void Awake()
    {
        toggle.onValueChanged.AddListener(isOn => panel.SelectRoleOption(this, isOn));
    }
}
