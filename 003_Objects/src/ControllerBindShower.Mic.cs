using Managers.SettingsManagers;

public partial class ControllerBindShower
{
    /// <summary>The mic input type whose key this shows.</summary>
    public MicInputManager.EMicInputType inputType;

    public void Show() => gameObject.SetActive(true);

    public void Hide() => gameObject.SetActive(false);
}
