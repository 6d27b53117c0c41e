/*
 * Opens and closes a pet info panel driven by an Animator "Show" flag, and refreshes its
 * translation helpers every frame and again while opening.
 */
using Velnodex.Translation;
using UnityEngine;

public partial class PetInfoPanelHandler : MonoBehaviour
{
    [SerializeField] private RectTransform container;
    [SerializeField] private Animator animator;
    [SerializeField] private ModularUIButtonHandler closeButton;
    [SerializeField] private TranslationHelper[] translations;

    private void LateUpdate()
    {
        for (int i = 0; i < this.translations.Length; i++)
        {
            translations[i].UpdateTranslation(false);
        }
    }

    public void OpenPanel()
    {
        if (!this.IsPanelOpen())
        {
            // Refreshes the texts before the container becomes visible, so the first shown frame
            // is already translated.
            LateUpdate();
            this.container.gameObject.SetActive(true);
            this.animator.SetBool("Show", true);
            GamepadUiNavigation.Instance.SetContainerActive(this.container.gameObject);
            // Gamepad focus moves into the container only after the container is active.
            Utilities.UI.SetClosestSelectable(base.gameObject);
            this.closeButton.st = ModularUIButtonHandler.ButtonStates.Normal;
        }
    }

    public void ClosePanel()
    {
        if (!this.IsPanelOpen())
        {
            return;
        }
        // The container stays active here, so IsPanelOpen keeps returning true until the container
        // is deactivated after the hide animation.
        this.animator.SetBool("Show", false);
        GamepadUiNavigation.Instance.Deselect();
        base.StartCoroutine(this.WaitForHideAnimation());
    }

    public bool IsPanelOpen()
    {
        return this.container.gameObject.activeSelf;
    }
}
