/*
 * Counts open panels through statics shared by every instance. OnEnable, OnDisable and OnDestroy
 * all call HandlePanels, which adds the panel's name to openedPanels or removes it again. On a
 * close, it decrements panelsOpened and disables the panel at zero. ClosePanel also decrements,
 * then defers to dataPanelsManager or makes the panel non-interactable.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class GenericUIHandler : MonoBehaviour
{
    public const float PANEL_FADE_SPEED = 0.05f;

    /// <summary>
    /// Static, so one value is shared by every panel; GamePanelHandler's Open* handlers check it
    /// and raise panelsOpened.
    /// </summary>
    public static bool isBlockingPanelOpen = false;
    public static int panelsOpened = 0;
    public static List<string> openedPanels = new List<string>();
    /// <summary>
    /// Per-instance flag marking that this panel has passed its opening call.
    /// </summary>
    private bool isOpen = false;

    public void OnEnable() => HandlePanels(true);
    public void OnDisable() => HandlePanels(false);
    public void OnDestroy() => HandlePanels(false);

    private void HandlePanels(bool isOpening)
    {
        // The first call for a name only records it. The next call removes it, and when opening a
        // panel not yet marked open, it just sets isOpen.
        if(openedPanels.Contains(gameObject.name))
        {
            openedPanels.Remove(gameObject.name);

            if (isOpening && isOpen == false)
            {
                isOpen = true;
                return;
            }
            
            if(dataPanelsManager.instance != null && panelsOpened > 0 && isOpen)
            {
                panelsOpened--;
                if (dataPanelsManager.instance.AddPanel(false) == false)
                    isBlockingPanelOpen = false;
            }

            if(panelsOpened > 0 && isOpen)
                panelsOpened--;

            // If the object is active, SetActive(false) runs OnDisable at once, which adds the
            // name back to openedPanels.
            if(panelsOpened == 0)
                AnimationEvent_DisablePanel();

            
            isOpen = false;
        }
        else
            openedPanels.Add(gameObject.name);
    }

    public void ClosePanel()
    {
        if(panelsOpened > 0)
            panelsOpened--;

        // When the panel manager reports a close button, it removes the panel itself instead of
        // the panel going non-interactable here.
        if(dataPanelsManager.instance != null && dataPanelsManager.instance.UpdateUICloseButton(false))
        {
            FindObjectOfType<dataPanelsManager>().RemovePanel();
            return;
        }

        AnimationEvent_PanelNonInteractable();
    }

    public void ResetUIAnimator()
    {
        foreach(Animator animator in transform.GetComponentsInChildren<Animator>())
            if(animator.name != "Border")
                animator.SetTrigger("reset");
    }

    public void AnimationEvent_PanelNonInteractable() => gameObject.GetComponent<CanvasGroup>().interactable = false;
    public void AnimationEvent_DisablePanel() => gameObject.SetActive(false);


}
