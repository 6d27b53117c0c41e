using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Joystick : MonoBehaviour, IDragHandler, IPointerDownHandler, IPointerUpHandler
{
   public static string JOYSTICK_TYPE_KEY = "PrHpHewpmfl";

    #region Variables

    [SerializeField] private float handleRange;
    [SerializeField] private float deadZone;
    [SerializeField] private AxisOptions axisOptions;
    [SerializeField] private bool snapX;
    [SerializeField] private bool snapY;
    [SerializeField] protected RectTransform background;
    [SerializeField] private RectTransform handle;
    private RectTransform baseRect;
    private Canvas canvas;
    private Camera cam;
    private Vector2 input;

    // below are for the GGD specific restricted zones where it will disable
    // joystick from moving those zone boundaries
    private System.Collections.Generic.List<Transform> lobbyBounds;
    private System.Collections.Generic.List<Transform> gameBounds;

    private bool lockJoystick;
    private bool firstTouch = false;

    private CanvasGroup baseCG;

    private float minDistance;
    private int fingerId;
    private int currentType;

    #endregion

    #region Properties

    public static bool IsFloatingJoystick
    {
        get { return (PlayerPrefs.GetInt(JOYSTICK_TYPE_KEY, 0) == 1); }
    }


    public float Horizontal => Mathf.Clamp((snapX) ? SnapFloat(input.x, AxisOptions.Horizontal) : input.x, -1.0f, 1.0f);
    public float Vertical => Mathf.Clamp((snapY) ? SnapFloat(input.y, AxisOptions.Vertical) : input.y, -1.0f, 1.0f);
    public Vector2 Direction => Mathf.Approximately(input.magnitude, 0.0f) ? Vector2.zero : input.normalized;
    public Vector3 Direction3 => Direction * 45.0f;

    public float HandleRange
    {
        get => handleRange;
        set => handleRange = Mathf.Abs(value);
    }

    public float DeadZone
    {
        get => deadZone;
        set => deadZone = Mathf.Abs(value);
    }

    public AxisOptions AxisOptions
    {
        get => axisOptions;
        set => axisOptions = value;
    }

    public bool SnapX
    {
        get => snapX;
        set => snapX = value;
    }

    public bool SnapY
    {
        get => snapY;
        set => snapY = value;
    }

    #endregion

    #region Methods

    protected virtual void Start()
    {
        /*****************
         * DEFAULT SETUP *
         *****************/

        HandleRange = 10.0f;
        DeadZone = 0;
        AxisOptions = AxisOptions.Both;
        SnapX = false;
        SnapY = false;
        background.anchoredPosition = Utilities.Utility.WorldToUi(
            new Vector2(Global.Global.ActiveCamera.transform.position.x - JigsawPuzzle.HALF_WIDTH + 2.0f, -14.0f), 
            Global.Global.ActiveCamera, background.GetComponentInParent<Canvas>().GetComponent<CanvasScaler>());
        baseRect = background;
        canvas = background.GetComponentInParent<Canvas>();
        cam = Global.Global.ActiveCamera;

        background.SetAsLastSibling();
        handle.SetAsLastSibling();

        var thickness = background.rect.size.x;
        if (thickness < 60.0f)
        {
            var diff = 60.0f - thickness;
            var backgroundSizeDelta = background.sizeDelta;
            backgroundSizeDelta = new Vector2(diff + thickness, backgroundSizeDelta.y);
            background.sizeDelta = backgroundSizeDelta;

            handle.rotation = Quaternion.Euler(handle.rotation.eulerAngles + new Vector3(0.0f, 0.0f, 90.0f));
        }

        /**********************
         * FLOATING JOYSTICKS *
         **********************/

        baseCG = base.GetComponent<CanvasGroup>();

        var lh = LeftHandStickController.Instance;
        var rh = RightHandStickController.Instance;
        
        if (lh != null)
            currentType = 0;
        else if(rh != null)
            currentType = 1;
        else
        {
            if (enabled) gameObject.SetActive(false);
            currentType = 2;
        }

        switch (currentType)
        {
            case 0:
            case 1:
                    baseCG.alpha = 1.0f;

                    var hitboxRadius = 230.0f;
                    var radius = hitboxRadius * canvas.scaleFactor;

                    var textCenters = (currentType == 0) ? lh.CurrentCenters : rh.CurrentCenters;

                    baseRect.anchorMin = new Vector2(0.5f, 0f);
                    baseRect.anchorMax = new Vector2(0.5f, 0f);
                    baseRect.sizeDelta = new Vector2(radius * 2, radius * 2);

                    Vector2 screenUiPoint = Utilities.Utility.WorldToUi(cam.WorldToScreenPoint(textCenters[0]), canvas);
                    baseRect.transform.position = cam.ScreenToWorldPoint(screenUiPoint);

                    if (baseRect.anchoredPosition.x < radius)
                        baseRect.anchoredPosition = new Vector2(radius, baseRect.anchoredPosition.y);

                    else if (baseRect.anchoredPosition.x > (Screen.width / canvas.scaleFactor - radius))
                        baseRect.anchoredPosition = new Vector2(Screen.width / canvas.scaleFactor - radius, baseRect.anchoredPosition.y);

                    baseRect.anchoredPosition = new Vector2(baseRect.anchoredPosition.x, radius);
                    break;

            default:
                ResetJoystick(isFloating: false);
                break;
        }
    }

    private void OnEnable()
    {
        if(baseCG != null && currentType != 2)
            SetVisible(false);
    }

    private void Update()
    {
#if UNITY_EDITOR
        // release mouse on focus lost or editor WILL crash
        if (Application.isFocused == false && Input.GetMouseButton(0))
        {
            input = Vector2.zero;
            handle.anchoredPosition = Vector2.zero;
        }
#endif


        if (currentType != 2)
        {
            if (background.GetComponent<RectTransform>().anchoredPosition.y == -14.0f)
            {
                var radius = 230.0f * canvas.scaleFactor;

                background.GetComponent<RectTransform>().anchoredPosition = new Vector2(
                    background.GetComponent<RectTransform>().anchoredPosition.x, radius);
            }
        }

        if (lockJoystick)
            return;

        var position  = baseRect.anchoredPosition;
        var position2 = handle.anchoredPosition;

        position  *= canvas.scaleFactor;
        position2 *= canvas.scaleFactor;

        var handleX = (position + position2).x; 
        var handleY = (position + position2).y;

        if (CheckBounds(new Vector2(handleX, handleY)))
        {
            lockJoystick = true;
        }
        else
        {
            if (background.anchoredPosition.y >= 0)
            {
                baseRect.rotation = Quaternion.identity;
                background.rotation = Quaternion.identity;
                handle.anchoredPosition = input;
            }
            else
            {
                var eulerAngles = baseRect.rotation.eulerAngles;
                baseRect.rotation = Quaternion.identity; 
                baseRect.anchoredPosition = new Vector2(eulerAngles.z, baseRect.anchoredPosition.y);

                eulerAngles = background.rotation.eulerAngles;
                background.rotation = Quaternion.identity; 
                background.anchoredPosition = new Vector2(eulerAngles.z, background.anchoredPosition.y);
                handle.anchoredPosition = new Vector2(input.y, 0);
            }
        }

        if (Global.Global.AreJoysticksDeactivated || Global.Global.HaltGameplay || GameServices.IsBlocked())
        {
            HandleInput(0, Direction, new Vector2(HandleRange, HandleRange), cam);
        }
    }

    public void OnPointerUp(PointerEventData eventData) 
    {
        // A locked handle still sits in the zone, so it is centred or Update locks it again.
        if (lockJoystick)
        {
            input = Vector2.zero;
            handle.anchoredPosition = Vector2.zero;
        }
        lockJoystick = false;
    }

    public void OnPointerDown(PointerEventData eventData) 
    {
    }

    private void ResetJoystick(bool isFloating)
    {
        var floatingPos = Utilities.Utility.WorldToUi(new Vector2(cam.transform.position.x - 7.0f, -14.0f), cam);
        var fixedPos = new Vector2(-98.0f, 44.0f); 

        if(isFloating)
        {
            background.anchoredPosition = floatingPos;
            SetVisible(true);
        }
        else
           background.anchoredPosition = fixedPos;

        SetVisible(!isFloating);
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (lockJoystick)
            return;

        if (GameServices.IsBlocked()) return;

        if (currentType == 2 && baseCG.alpha == 0.0f)
            OnPointerDown(eventData);

        minDistance = ((currentType != 2) ? 45.0f : 0.0f) * 0.015f;

        var newPosition = ScreenPointToAnchoredPosition(eventData.position);
        input = new Vector2(newPosition.x / baseRect.sizeDelta.x, newPosition.y / baseRect.sizeDelta.y);

        input = input.magnitude > 1.0f ? input.normalized : input;

        var magnitude = input.magnitude;
        if (magnitude >= DeadZone)
        {
            var normalized = input / magnitude;

            input *= currentType == 2 ? 30 : 45;

            var _div = newPosition / baseRect.sizeDelta;
            _div       *= currentType == 2 ? 30 : 45;

            HandleInput(magnitude, normalized, _div, Global.Global.ActiveCamera);
        }
        else
            FormatInput();



        if(Global.Global.AreJoysticksDeactivated || Global.Global.HaltGameplay || GameServices.IsBlocked())
        {
            HandleInput(0, Direction, Direction * (currentType == 2 ? 30 : 45), Global.Global.ActiveCamera);
        }
    }

    private bool CheckBounds(Vector2 position)
    {
        var tempWOffset = position.x + 10.0f;
        var scaledOffset = (700.0f / canvas.GetComponent<RectTransform>().sizeDelta.x) * canvas.scaleFactor;

        if (CharacterPageController.Instance != null) return false;
        if (JigsawPuzzle.JigsawPuzzle2.SHOW_TILES) return false;

        if (lobbyBounds == null) lobbyBounds = new();

        if (GameServices.APM != null)
        {
            if (lobbyBounds.Count == 0)
            {
                foreach (var bound in GameObject.FindGameObjectsWithTag("LobbyBound"))
                    lobbyBounds.Add(bound.transform);
            }

            foreach (var b in lobbyBounds)
            {

                if (position[0] > cam.WorldToScreenPoint(b.position).x * scaledOffset)
                {
                    return true;
                }
            }

            return false;
        }

        if (gameBounds == null) gameBounds = new();

        if (JigsawPuzzle.JigsawPuzzleInstance != null)
        {
            var cutScene = GameObject.Find("CutScenes");

            if (cutScene == null)
            {
                if(GameServices.GetCachedGGLevel() != "8")
                {
                    if (position[0] > cam.WorldToScreenPoint(JigsawPuzzle.rightKill.transform.position).x * (scaledOffset + 1.0f) ||
                        position[0] < cam.WorldToScreenPoint(JigsawPuzzle.leftKill.transform.position * 2).x * (scaledOffset + 1.0f))
                    {
                        return true;
                    }
                    return false;
                }
            }

            if (cutScene != null)
            {
                var slides = cutScene.transform.GetChild(1).GetChild(1);
                var slidesVisible = slides.GetChild(1).GetComponent<CanvasGroup>().interactable;

                if (slidesVisible)
                {
                    if (position[0] > cam.WorldToScreenPoint(slides.GetChild(1).GetChild(0).transform.position).x * 2||
                        position[0] < cam.WorldToScreenPoint(slides.GetChild(1).GetChild(1).transform.position).x / 1.5f)
                    {
                        return true;
                    }

                    return false;
                }
            }

            return true;
        }

        if (gameBounds.Count == 0 && Global.Global.GetPlayer() != null)
        {

            switch(Utilities.Utility.ExtractMedianFromStageId(Global.Global.GetLevelLastPointId()))
            {
                case "1":
                    foreach (var bound in GameObject.FindGameObjectsWithTag("KillGround"))
                        gameBounds.Add(bound.transform);
                    break;
            }
        }

        foreach (var b in gameBounds)
        {
            if (position[0] > cam.WorldToScreenPoint(b.position).x * scaledOffset + 10.0f)
                return true;
        }

        return false;
    }

    private void SetVisible(bool active)
    {
        baseCG.alpha = active ? 1.0f : 0.0f;
        baseCG.blocksRaycasts = active;
    }

    protected virtual void HandleInput(float magnitude, Vector2 normalised, Vector2 radius, Camera cam)
    {
        FormatInput();
    }

    private void FormatInput()
    {
        if (AxisOptions == AxisOptions.Horizontal)
            input = new Vector2(input.x, 0.0f);
        else if (AxisOptions == AxisOptions.Vertical)
            input = new Vector2(0.0f, input.y);
    }

    private float SnapFloat(float value, AxisOptions snapAxis)
    {
        if (value == 0.0f)
            return value;

        if (AxisOptions == AxisOptions.Both)
        {
            var angle = Vector2.Angle(input, Vector2.up);
            
            var angleCondition = snapAxis == AxisOptions.Horizontal
                ? (angle < 22.5f || angle > 157.5f)
                : (angle > 67.5f && angle < 112.5f);

            var value1 = angleCondition ? 0.0f : value / Mathf.Abs(value);
            
            return value1;
        }

        return value > 0.0f ? 1.0f : -1.0f;
    }

    protected Vector2 ScreenPointToAnchoredPosition(Vector2 screenPosition)
    {
        var localPoint = Vector2.zero;

        // process drag threshold for better debounce on mobile / some android phones
        if (Vector2.Distance(background.position, screenPosition) > minDistance)
        {
            RectTransformUtility.ScreenPointToLocalPointInRectangle(
                baseRect, screenPosition, cam, out localPoint
            );
        }

        return localPoint;
    }
    #endregion
}
