using UnityEngine;
using UnityEngine.UI;

public class HostFindHandler : MonoBehaviour
{
    public ModularUIButtonHandler findButton;
    public Button findButtonObj;

    public GameObject findButtonUnlockLevelText;

    /// <summary>
    /// This field is private and not serialized, so it stays zero unless set in code.
    /// </summary>
    private int UnlockLevel;

    public void PublicFindLevelOption()
    {
    }
}
