/*
 * Holds the scene references for a small banner, all assigned in the Unity inspector: a plain-text
 * layout and a text-with-image layout, header and body images, text fields, an image loading
 * animation with a fallback sprite, and a button with its controller binding display.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SmallBannerHandler : MonoBehaviour
{
    [UnityEngine.HeaderAttribute("Containers")]
    [UnityEngine.SerializeField]
    private GameObject textContainer;

    [UnityEngine.SerializeField]
    private GameObject textWithImageContainer;

    [UnityEngine.SerializeField]
    private Image headerImage;

    [UnityEngine.SerializeField]
    private Image bodyImage;

    [UnityEngine.HeaderAttribute("Image Container UI")]
    [UnityEngine.SerializeField]
    private TMP_Text imageDescription;

    [UnityEngine.SerializeField]
    private GameObject imageLoadingAnim;

    [UnityEngine.SerializeField]
    private Sprite emptyImage;

    [UnityEngine.SerializeField]
    private Image image;

    [UnityEngine.HeaderAttribute("Text Container UI")]
    [UnityEngine.SerializeField]
    private TMP_Text textHeader;

    [UnityEngine.SerializeField]
    private TMP_Text textDescription;

    [UnityEngine.HeaderAttribute("Buttons")]
    [UnityEngine.SerializeField]
    private Button button;

    [UnityEngine.SerializeField]
    private ControllerBindShower bindShower;

    /// <summary>
    /// The banner's data record is not serialized, so the inspector neither shows nor fills it.
    /// </summary>
    private Objects.SmallBanner data;
}
