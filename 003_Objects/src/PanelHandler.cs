/*
 * Opens and closes one UI panel, closes it on an Escape release, and moves its scrollbars with the
 * mouse wheel while it is open. FixedUpdate consumes the Escape flag and handles the wheel. The
 * scrollRect field is filled lazily from the child path Panel/ScrollView while that object is
 * active, and emptied when it or Panel goes inactive. Opening and closing go through a
 * DMVFX.DMVUtilityVFXActivateAll component on the panel when one is present, and through SetActive
 * otherwise.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PanelHandler : MonoBehaviour {

    [SerializeField] private GameObject panel;
    [SerializeField] private Button closeButton;
    [SerializeField] private ScrollRect scrollRect;

    private bool escapeReleased;

    void Start()
    {
        // The lambda calls the virtual ClosePanel, so a subclass override also runs for button
        // clicks.
        closeButton.onClick.AddListener(() => ClosePanel());
    }

    /// <summary>
    /// Input.GetKeyUp is per-frame, and FixedUpdate may skip frames, so an Escape release is
    /// recorded in Update.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
            escapeReleased = true;
    }

    void FixedUpdate()
    {
        // Copying and clearing first means a release is acted on once, even when several
        // FixedUpdate steps run in one frame.
        bool escape = escapeReleased;
        escapeReleased = false;
        if (IsPanelOpened())
        {
            if (escape)
            {
                ClosePanel();
            }

            // A positive wheel delta raises the scrollbar value of the ScrollView under the
            // panel's first child.
            if (Input.GetAxis("Mouse ScrollWheel")!=0)
            {
                if (panel.transform.GetChild(0).Find("ScrollView") != null)
                {
                    // The wheel delta is added here and subtracted further down only for a
                    // cached rect that is not this same ScrollView.
                    panel.transform.GetChild(0).Find("ScrollView").GetComponent<ScrollRect>().verticalScrollbar.value += Input.GetAxis("Mouse ScrollWheel");
                }
            }

            // The rect is cached only while Panel/ScrollView is active, so a rect that becomes
            // active later is picked up on a later step.
            if (scrollRect == null)
            {
                if (panel.transform.Find("Panel") != null)
                {
                    if (panel.transform.Find("Panel").transform.Find("ScrollView") != null)
                    {
                        if (panel.transform.Find("Panel").transform.Find("ScrollView").gameObject.activeInHierarchy)
                        {
                            scrollRect = panel.transform.Find("Panel").transform.Find("ScrollView")
                                .GetComponent<ScrollRect>();
                        }
                    }
                }
            }
            else if (scrollRect != null && !scrollRect.gameObject.activeInHierarchy ||
                     panel.transform.Find("Panel") != null && !panel.transform.Find("Panel").gameObject.activeInHierarchy ||
                     panel.transform.Find("Panel") != null &&
                     panel.transform.Find("Panel").transform.Find("ScrollView") != null &&
                     !panel.transform.Find("Panel").transform.Find("ScrollView").gameObject.activeInHierarchy)
            {
                // && binds before ||, so the cache is dropped when the cached rect is inactive,
                // when Panel is inactive, or when Panel/ScrollView is inactive.
                scrollRect = null;
            }

            if (scrollRect != null)
            {
                if (scrollRect.verticalScrollbar != null)
                {
                    if (scrollRect.verticalScrollbar.gameObject.activeInHierarchy &&
                        (panel.transform.GetChild(0).Find("ScrollView") == null ||
                         panel.transform.GetChild(0).Find("ScrollView").GetComponent<ScrollRect>() != scrollRect))
                    {
                        scrollRect.verticalScrollbar.value -= Input.GetAxis("Mouse ScrollWheel");
                    }
                }
            }
        }
    }

	public virtual void OpenPanel()
    {
        if (IsPanelOpened())
            return;

        // The first child starts 2000 units lower, then each of its children is also moved down
        // 2000 until the walk reaches one named TitleLogo, Body or BackLogo and stops; that child
        // and those after it keep their place. The first child is then returned to the origin, so
        // only the moved children stay offset.
        panel.transform.GetChild(0).localPosition = new Vector3(0, -2000, 0);
        panel.SetActive(true);

        foreach (Transform O in panel.transform.GetChild(0).transform)
        {
            if (O.name == "TitleLogo" || O.name == "Body" || O.name == "BackLogo")
                break;

            O.transform.localPosition = new Vector3(O.localPosition.x, O.localPosition.y - 2000, O.localPosition.z);
        }

        panel.transform.GetChild(0).localPosition = new Vector3(0, 0, 0);

        // When the panel has the VFX component, activation goes through it; SetActive above has
        // already made the panel active either way.
        DMVFX.DMVUtilityVFXActivateAll dmvfx = panel.GetComponent<DMVFX.DMVUtilityVFXActivateAll>();
        if (dmvfx)
        {
            dmvfx.Activate();
        }
        else
        {
            panel.SetActive(true);
        }

        if (scrollRect == null)
        {
            if (panel.transform.Find("Panel") != null)
            {
                if (panel.transform.Find("Panel").transform.Find("ScrollView") != null)
                {
                    if (panel.transform.Find("Panel").transform.Find("ScrollView").gameObject.activeInHierarchy)
                    {
                        scrollRect = panel.transform.Find("Panel").transform.Find("ScrollView")
                            .GetComponent<ScrollRect>();
                    }
                }
            }
        }

        if (scrollRect != null)
        {
            if (scrollRect.verticalScrollbar != null)
            {
                if (scrollRect.verticalScrollbar.gameObject.activeInHierarchy)
                {
                    // A scrollbar value of 1 is the top; Scrollbar clamps its value to 0..1, so
                    // 1.05 lands at 1.
                    scrollRect.verticalScrollbar.value = 1.05F;
                }
            }
        }
	}

	public virtual void ClosePanel()
    {
        // StartCoroutine runs ClosePanelWithDelay up to its yield break at once, so the close
        // starts within this call; any delay comes from UnactivateWithDelay.
        StartCoroutine("ClosePanelWithDelay");
    }

    private IEnumerator ClosePanelWithDelay()
    {
        DMVFX.DMVUtilityVFXActivateAll dmvfx = panel.GetComponent<DMVFX.DMVUtilityVFXActivateAll>();
        if (dmvfx)
        {
            dmvfx.UnactivateWithDelay();
        }
        else
        {
            panel.SetActive(false);
        }

        yield break;
    }

	public bool IsPanelOpened()
    {
        // A panel whose own active flag is on but whose parent is inactive also counts as closed.
        return panel.activeInHierarchy;
	}
}
