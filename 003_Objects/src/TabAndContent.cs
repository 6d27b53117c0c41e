/*
 * Holds a tab's UI parts. ActionSelect only shows or hides the tab's scroll view, and
 * ShowNoGamesText shows or hides the empty-list object.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class TabAndContent : MonoBehaviour
{
    public Image TabButtonImage;
    public TextMeshProUGUI TabButtonText;
    public ScrollRect TabScrollView;
    public Transform TabContent;
    public GameObject NoGameModesObject;
    public bool IsSelected;

    public void ActionSelect(bool selected)
    {
        TabScrollView.gameObject.SetActive(selected);
    }

    public void ShowNoGamesText(bool showText)
    {
        NoGameModesObject.SetActive(showText);
    }
}
