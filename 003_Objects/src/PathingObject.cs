/*
 * Moves a piece of floating garbage along one of several randomly chosen waypoint paths, wobbling
 * its rotation and fading its sprite at chosen points. Update walks the path with MoveTowards.
 * When the active sprite's alpha reaches 0, the object jumps to previousPosition and gets a new
 * random skin and path. CheckIfAtFadePoint and ChangeColour drive the fades through DOTween.
 */
using UnityEngine;
using DG.Tweening;

public partial class PathingObject : MonoBehaviour
{
    [System.Serializable]
    private struct Path
    {
        public Transform[] pathingPoints;

    }

    [System.Serializable]
    public struct GarbageObject
    {
        public GameObject gameObject;
        public SpriteRenderer sprite;
    }

    [SerializeField]
    private GarbageObject[] garbageObjects;

    private GarbageObject currentGarbageObject;

    [SerializeField]
    private float movementSpeed;

    /// <summary>
    /// With the default colours and movementSpeed 2 this is (1 - 0) / 2 = 0.5.
    /// </summary>
    private float alphaPerSecond
    {
        get
        {
            return (opaque.a - transparent.a) / movementSpeed;
        }
    }

    [SerializeField]
    private Path[] paths;

    private float fadeTime;

    private Color transparent = new Color(1, 1, 1, 0);
    private Color opaque = new Color(1, 1, 1, 1);

    private Vector3 previousPosition;

    public Transform[] pointsToFadeAt;
    public bool isFadeIn;
    private int pointsIndex = 0;
    private int pathIndex;

    private void Start()
    {
        EnableGarbageObject();
    }

    private void EnableGarbageObject()
    {
        // Integer Random.Range excludes the upper bound, so the skin index is 0 to 3 and
        // garbageObjects needs at least four entries.
        int skinIndex = Random.Range(0, 4);
        pathIndex = Random.Range(0, paths.Length);
        pointsIndex = 0;
        foreach (GarbageObject go in garbageObjects)
        {
            go.gameObject.SetActive(false);
            go.sprite.sortingLayerName = "Characters";
            go.sprite.sortingOrder = 1;
        }

        garbageObjects[skinIndex].gameObject.SetActive(true);
        garbageObjects[skinIndex].sprite.color = opaque;
        currentGarbageObject = garbageObjects[skinIndex];

    }

    /// <summary>
    /// Unlike EnableGarbageObject, this uses the Default sorting layer and leaves the skin's colour
    /// as it is.
    /// </summary>
    public void SetGarbageObject(GarbageObject setObject)
    {
        foreach (GarbageObject go in garbageObjects)
        {
            go.gameObject.SetActive(false);
        }
        setObject.gameObject.SetActive(true);
        setObject.sprite.sortingLayerName = "Default";
        setObject.sprite.sortingOrder = 1;
        currentGarbageObject = setObject;

        pathIndex = Random.Range(0, paths.Length);
        pointsIndex = 0;
    }


    void Update()
    {
        if (currentGarbageObject.sprite.color.a == 0)
        {
            this.transform.position = previousPosition;
            EnableGarbageObject();
        }
        else
        {
            transform.position = Vector3.MoveTowards(transform.position, paths[pathIndex].pathingPoints[pointsIndex].position, movementSpeed * Time.deltaTime);
            // The index advances only on arrival and stops at the last point, where the object
            // then stays.
            if (transform.position == paths[pathIndex].pathingPoints[pointsIndex].position && pointsIndex < paths[pathIndex].pathingPoints.Length - 1) pointsIndex++;

            // Rotation changes by 4 degrees per frame, reversing to -4 from the fifth point
            // onward; it is not scaled by time.
            float rotationAmount = 4;
            if (pointsIndex >= 4) rotationAmount = -4;

            Vector3 eulerAngles = transform.eulerAngles;
            eulerAngles = new Vector3(0, 0, eulerAngles.z += rotationAmount);

            transform.eulerAngles = eulerAngles;
        }
    }

    public void CheckIfAtFadePoint(Transform[] pointsToFadeAt)
    {
        int currentPoint = 0;
        while (currentPoint < pointsToFadeAt.Length) //Look through all points the trash should fade at
        {
            if (transform.position == pointsToFadeAt[currentPoint].position) //If the current position the trash is in is the fade point
            {
                // isFadeIn fades to transparent and clears previousPosition; otherwise the spot is
                // saved and the sprite fades to opaque.
                if(isFadeIn)
                {
                    previousPosition = new Vector3(0,0,0);
                    ChangeColour(transparent);
                }
                else
                {
                    previousPosition = transform.position; //Save this position as the last position where it left the screen
                    ChangeColour(opaque); //Start the fade HERE                    
                }                

                break; //No need to keep checking for other points, break and move on
            }

            currentPoint++; 
        }
    }

    public void ChangeColour(Color endColor) //Change colour from one to the other
    {        
        // On completion a visible fade rewinds to previousPosition, while a transparent one hides
        // the skin and its zero alpha makes Update respawn one.
        currentGarbageObject.sprite.DOColor(endColor, fadeTime).OnComplete(() =>
        {
            if (endColor.a > 0)
            {
                transform.position = previousPosition; //Rewind object back to the position it left on the right
            }
            else
            {
                currentGarbageObject.gameObject.SetActive(false);
            }
        });
    }

    
}
