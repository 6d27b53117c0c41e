/*
 * Indicator for one carousel position: SetButtonActive swaps between the lit object and the
 * clickable button, and a click asks the carousel to jump to the index given in Init.
 */
using UnityEngine;
using UnityEngine.UI;

public class CarouselButton : MonoBehaviour {
    [SerializeField] private GameObject buttonOn;
    [SerializeField] private UnityEngine.UI.Button buttonOff;

    private int internalIndex;
    private BannerCarousel bannerCarousel;

    public void Init(BannerCarousel carousel, int index) {
        bannerCarousel = carousel;
        internalIndex = index;
    }

    public void SetButtonActive(bool active) {
        buttonOn.SetActive(active);
        buttonOff.gameObject.SetActive(!active);
    }

    public void SwitchImage() {
        bannerCarousel.SwitchImage(internalIndex);
    }
}
