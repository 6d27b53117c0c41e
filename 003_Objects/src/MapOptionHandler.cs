using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>A map of the tutorial's map filter (built per map): its name and picture, and a toggle that tells the panel.</summary>
public class MapOptionHandler : MonoBehaviour
{
    [SerializeField] private Toggle toggle;
    [SerializeField] private TMP_Text mapNameText;
    [SerializeField] private Image mapImage;

    private int mapID;
    private Sprite[] areaImages;
    private TutorialRoleFilterPanel panel;

    /// <summary>The map's areas' pictures.</summary>
    public Sprite[] AreaImages => areaImages;

    public int GetMapID() => mapID;

    /// <summary>Sets the option up for the map and the panel it reports to.</summary>
    public void SetupMapOption(int id, string mapName, Sprite sprite, Sprite[] images, TutorialRoleFilterPanel filterPanel)
    {
        mapID = id;
        areaImages = images;
        panel = filterPanel;
        if (mapNameText != null) mapNameText.text = mapName;
        if (mapImage != null) mapImage.sprite = sprite;

        toggle.onValueChanged.RemoveAllListeners();
        toggle.onValueChanged.AddListener(isOn => panel.SelectMapOption(this, isOn));
    }

    /// <summary>Shows the option selected or not, without telling the panel.</summary>
    public void SelectOption(bool selected) => toggle.SetIsOnWithoutNotify(selected);
}
