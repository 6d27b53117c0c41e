/*
 * Each frame, sets a simple roof's black cover and collider from whether the local player is under
 * this roof. Being under it means CameraHandler reports this roof's mask or black image transform;
 * ghost mode, spectating and the flashlight action map also count. ChangeColour is a separate
 * blocking fade that finishes before returning.
 */
using Managers.GameManagers;
using UnityEngine;
using ZalbeDor.Torque;

public partial class SimpleRoof : MonoBehaviour {        
    public string _name;
    public SpriteRenderer _blackImage;
    public SpriteRenderer _simpleRoofMask;

    public bool _hasLOSCollider;
    public Collider2D _los;
    public Collider2D _roofCollider;
    public SimpleRoofHandler _handler;
    public bool _isInLobby;
    public bool _visibleToGhosts;
    private bool birdwatcherActive;
    [SerializeField]
    private Color _transparent;
    [SerializeField]
    private Color _opaque;
    [HideInInspector]
    public bool _enteringSimpleRoof;

    /// <summary>
    /// Rate for a fade from white to _transparent, recomputed on each read.
    /// </summary>
    private float _alphaPerSecond => Useful.MathOperations.ColorAlphaPerSecond(Color.white, _transparent, TOUR.GameConstants.TileSize);

    void Awake() {
        _blackImage.color = _transparent;
    }

    public void BirdWatcherActive(bool isBirdwatcherOn) {
        birdwatcherActive = isBirdwatcherOn;
    }

    private void Update() {
        bool isNotLocalPlayerNearby = CameraHandler.LocalPlayerTransformInsideSimpleRoof != _simpleRoofMask.transform
            && CameraHandler.LocalPlayerTransformInsideSimpleRoof != _blackImage.transform;

        // Away from the roof, ghost viewers see through it if it is visible to ghosts or they are
        // spectating; everyone else sees it fade to opaque with a solid collider. Lerp by
        // deltaTime times 10 closes about a sixth of the gap per frame at 60 fps.
        if (isNotLocalPlayerNearby){
            if (CameraHandler.LocalPlayerInGhostMode()
                && (_visibleToGhosts || Utilities.Utilities.IsSpectating())){
                _blackImage.color = Color.Lerp(_blackImage.color, _transparent, Time.deltaTime * 10);
            }
            else{
                _blackImage.color = Color.Lerp(_blackImage.color, _opaque, Time.deltaTime * 10);
                _roofCollider.isTrigger = false;
            }
        }
        else if(!GameManager.Instance.UIInputManager.controlMap.FindActionMap("Flashlight").enabled){
            _roofCollider.isTrigger = !_visibleToGhosts;
        }
        else
        {           
           _roofCollider.isTrigger = true;
        }
    }

    public void ChangeColour(Color endColor, SpriteRenderer spriteToFade)
    {
        Color startColor = spriteToFade.color;
        long countdown = 0;
        long currentTime;
        float newAlpha;
        // The stopwatch is started here because the busy wait below reads its ticks.
        Clock.StartStopwatch();
        
        // The loop runs until the alpha is within a hundredth of the end colour's (only the
        // alpha fades; the colour is set to endColor after the loop).
        while (Mathf.Abs(startColor.a - endColor.a) >= 0.01f)
        {
            // Step k adds k times _alphaPerSecond divided by 10000, so the first pass changes
            // nothing and the steps then grow; between steps it spins for 8000 stopwatch ticks.
            newAlpha = countdown++ * _alphaPerSecond * Mathf.Sign(endColor.a - startColor.a);
            
            startColor.a = startColor.a + (newAlpha / 10000f);
            spriteToFade.color = startColor;
            if (Mathf.Abs(startColor.a - endColor.a) < 0.01f)
            {
                break;
            } for (currentTime = Clock.Stopwatch.ElapsedTicks;
                Clock.Stopwatch.ElapsedTicks - currentTime < 8000;) {}
        }
        
        spriteToFade.color = endColor;
    }
}
