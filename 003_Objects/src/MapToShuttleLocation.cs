/*
 * Keeps this object at a scaled local-x offset from the shuttle: Start records both x positions,
 * and Update rescales their starting gap by where the shuttle now is.
 */
using UnityEngine;

public class MapToShuttleLocation : MonoBehaviour
{
    [SerializeField] private GameObject shuttle; 

    public float startingLocShuttle;
    public float startingLoc;

    void Start()
    {
        startingLocShuttle = shuttle.transform.localPosition.x;
        startingLoc = transform.localPosition.x;
    }

    // Update is called once per frame
    void Update()
    {
        // At shuttle x 8 newRange equals oldRange (about 11.33), so a starting gap of 3 puts this
        // object at 11; lower shuttle x stretches the gap, higher shrinks it, reaching zero near
        // 19.33.
        float oldRange = 40f / 3f - 2f;
        float newRange = 40f / 3f - (shuttle.transform.localPosition.x - 2f) + 4f;
        float newLocation = (((startingLoc - startingLocShuttle) * newRange) / oldRange) + shuttle.transform.localPosition.x;
        transform.SetLocalPositionX(newLocation);
    }
}
