/*
 * Handles a set of sibling tabs. Switching walks every sibling that has this component, shows only
 * the container whose sibling index matches, sets tab sprites and text colors for the chosen
 * index, and forces layout rebuilds from the contents up through the scroll view and this tab.
 * SetSafeActive changes a container's active state only when it differs, and rebuilds its layout
 * when it becomes active.
 */
using TMPro;
using Velnodex.Translation;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;

public class FriendTabHandler : MonoBehaviour
{
    [Header("UI")] public TranslationItem label;

    [SerializeField] private Color[] activeColors;
    [SerializeField] private Sprite[] activeSprites;
    [SerializeField] private TMP_Text[] activeTexts;

    [SerializeField] private Image tabImage;

    [SerializeField] private Button tabButton;
    [SerializeField] private GameObject container;
    
    public ScrollRect scroll;

    [Header("Options")] 
    [SerializeField] public bool showAddFriendFooter;

    public void SwitchTab(int index)
    {
        var parent = transform.parent;
        foreach (Transform child in parent)
        {
            var friendTabHandler = child.GetComponent<FriendTabHandler>();
            if (friendTabHandler == null) continue;
            // The style arrays are indexed by tab index, so each must hold one entry per child of
            // the parent.
            Assert.AreEqual(activeColors.Length, parent.childCount);
            Assert.AreEqual(activeSprites.Length, parent.childCount);
            Assert.AreEqual(activeTexts.Length, parent.childCount);
            friendTabHandler.SetSafeActive(index == child.GetSiblingIndex());
            // Every tab gets the sprite for the chosen index, and this handler's own texts take
            // the chosen color once for each sibling visited.
            friendTabHandler.tabImage.sprite = activeSprites[index];
            foreach (var text in activeTexts)
            {
                text.color = activeColors[index];
            }

            LayoutRebuilder.ForceRebuildLayoutImmediate(friendTabHandler.container.GetComponent<RectTransform>());//This is the contents component
            // The rebuilds run innermost first: the contents, then the scroll view two levels up,
            // then this tab.
            LayoutRebuilder.ForceRebuildLayoutImmediate(friendTabHandler.container.transform.parent.parent.GetComponent<RectTransform>());//This is the ScrollView component
            LayoutRebuilder.ForceRebuildLayoutImmediate(GetComponent<RectTransform>());//This is the ScrollView + Header
        }
    }

    public void SetSafeActive(bool active)
    {
        // The guard skips both the activation and the rebuild when the state already matches.
        if (container.activeSelf != active)
        {
            container.SetActive(active);
            if (container.activeSelf)
            {
                LayoutRebuilder.ForceRebuildLayoutImmediate(container.GetComponent<RectTransform>());
            }
        }
    }
}
