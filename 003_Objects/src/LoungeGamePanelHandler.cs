/*
 * Keeps a lounge game panel inside the visible canvas area and tracks whether it is open.
 * LateUpdate clamps the panel between the canvas edges and any active top or bottom bars. Update
 * closes it on the player's action-two button. OpenPanel and ClosePanel report to CanvasHandler
 * and adjust the shared openPanels count.
 */
using Managers.GameManagers;
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;
using UnityEngine.Events;

public partial class LoungeGamePanelHandler : MonoBehaviour
{
    public GameObject targetPanel;
    public GameObject[] blockingObjects;
    /// <summary>
    /// Bound to OpenPanel and ClosePanel in Awake.
    /// </summary>
    public UnityAction openPanel;
    public UnityAction closePanel;

    public SpriteRenderer backdrop;

    public bool isOpen;
    private RectTransform parentRect;
    private RectTransform myRect;
    private Vector2 parentCanvasSize;
    private bool canClose;
    public static int openPanels;

    private void Awake()
    {
        openPanel += OpenPanel;
        closePanel += ClosePanel;

        parentRect = targetPanel.transform.parent.GetComponent<RectTransform>();
        myRect = targetPanel.GetComponent<RectTransform>();
        parentCanvasSize = parentRect.sizeDelta;
    }

    private void Start()
    {
        // Static and reset by each instance's Start, so it counts opens since the last panel
        // started.
        openPanels = 0;
    }

    private void LateUpdate()
    {
        // Any change in the parent's size forces it back to the fixed size below and recaches that
        // size.
        if (parentCanvasSize != parentRect.sizeDelta)
        {
            parentRect.sizeDelta = new Vector2(573.21f, 965f);
            parentCanvasSize = parentRect.sizeDelta;
        }

        float topPanelHeight = 0f; 
        float bottomPanelHeight = 0f;
        // Bounds are measured from the canvas centre: a width of 573.21 gives left -286.605 and
        // right 286.605.
        float canvasTop = (0.5f * parentCanvasSize.y); 
        float canvasBottom = (-0.5f * parentCanvasSize.y);
        float canvasLeft = (-0.5f * parentCanvasSize.x);
        float canvasRight = (0.5f * parentCanvasSize.x);

        GameObject topPanel = GameManager.Instance.canvasHandler.GetActiveUI().topPanel;

        if (topPanel.activeInHierarchy)
        {
            topPanelHeight = topPanel.GetComponent<RectTransform>().sizeDelta.y;
        }

        GameObject bottomPanel = GameManager.Instance.canvasHandler.GetActiveUI().bottomPanel;
        if (bottomPanel.activeInHierarchy)
        {
            bottomPanelHeight = bottomPanel.GetComponent<RectTransform>().sizeDelta.y;
        }

        backdrop.enabled = isOpen;

        // Pushes the panel inward so half its size fits inside each edge. A 200-wide panel at x
        // -250 is 36.605 from the left edge, which is under 100, so it moves right by 63.395.
        if (myRect.position.x - canvasLeft < (0.5f * myRect.sizeDelta.x))
        {
            myRect.position += new Vector3(((0.5f * myRect.sizeDelta.x) - (myRect.position.x - canvasLeft)), 0f);
        }

        if (canvasRight - myRect.position.x < (0.5f * myRect.sizeDelta.x))
        {
            myRect.position -= new Vector3(((0.5f * myRect.sizeDelta.x) - (canvasRight - myRect.position.x)), 0f);
        }

        if (myRect.position.y - canvasBottom - bottomPanelHeight < (0.5f * myRect.sizeDelta.y))
        {
            myRect.position += new Vector3(0f, ((0.5f * myRect.sizeDelta.y) - (myRect.position.y - canvasBottom - bottomPanelHeight)));
        }

        if (canvasTop - topPanelHeight - myRect.position.y < (0.5f * myRect.sizeDelta.y))
        {
            myRect.position -= new Vector3(0f, ((0.5f * myRect.sizeDelta.y) - (canvasTop - topPanelHeight - myRect.position.y)));
        }
    }

    private void Update()
    {
        // Refreshed every frame, even while closed, so CanClosePanel reports the value from the
        // last Update.
        canClose = Handlers.GameHandlers.CanvasHandler.Instance.CanPaneOpen(targetPanel);

        if (PlayableEntity.Instance == null)
        {
            // ClosePanel returns early when not open, so this only acts on an open panel.
            ClosePanel();
            return;
        }

        if (!isOpen)
            return;

        PlayableEntity player = PlayableEntity.Instance;

        // Action two closes the panel only while it is the active pane and no input field has
        // focus.
        if (Handlers.GameHandlers.CanvasHandler.Instance.activePane == targetPanel &&
            !Handlers.GameHandlers.CanvasHandler.Instance.IsInputFieldFocused() && canClose &&
            GameInputManager.Instance.GetController(player.GetActorNumber()).actionTwoButtonDown)
            ClosePanel();
    }

    public void OpenPanel()
    {
        Handlers.GameHandlers.CanvasHandler.Instance.PaneOpen(targetPanel);
        isOpen = true;

        backdrop.sprite = null;
        // Not guarded by isOpen, so a second open without a close counts twice; ClosePanel
        // decrements only while open.
        openPanels++;
    }

    public void ClosePanel()
    {
        if (!isOpen)
            return;

        isOpen = false;

        Handlers.GameHandlers.CanvasHandler.Instance.PaneClosed(targetPanel);

        backdrop.sprite = null;
        openPanels--;
    }

    public bool CanClosePanel()
    {
        return canClose;
    }
}
