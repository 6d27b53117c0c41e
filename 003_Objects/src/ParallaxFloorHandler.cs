/*
 * Makes a floor follow the main camera in x and y, keeping its own z. Each frame it moves by an
 * amount proportional to the remaining distance, so it eases in, then snaps when close or when the
 * camera was already too far away.
 */
using UnityEngine;

public class ParallaxFloorHandler : MonoBehaviour
{
    [SerializeField] private Transform floor;
    [SerializeField] private float effectDistance;
    [SerializeField] private float effectRatio;
    [SerializeField] private float effectTransitionSpeed;
    [SerializeField] private float effectTransitionSnap;

    private Camera mainCamera;

    private void Awake()
    {
        mainCamera = Camera.main;
    }

    private void Update()
    {
        // Measured before the move, so a large jump snaps the floor instead of sliding; Vector2
        // drops z from the distance.
        bool shouldReset = Vector2.Distance(floor.transform.position, mainCamera.transform.position) > effectDistance;
        
        // The step is deltaTime times distance times speed: distance 2, speed 3, deltaTime 0.016
        // gives a 0.096 step.
        floor.transform.position = Vector3.MoveTowards(
            floor.transform.position,
            new Vector3(mainCamera.transform.position.x, mainCamera.transform.position.y, floor.transform.position.z),
            Time.deltaTime * Vector2.Distance(floor.transform.position, mainCamera.transform.position) * effectTransitionSpeed);
        
        
        if(Vector2.Distance(floor.transform.position, mainCamera.transform.position) < effectTransitionSnap)
        {
            floor.transform.position = new Vector3(mainCamera.transform.position.x, mainCamera.transform.position.y, floor.transform.position.z);
        }
        
        if(shouldReset)
        {
            floor.transform.position = new Vector3(mainCamera.transform.position.x, mainCamera.transform.position.y, floor.transform.position.z);
        }
    }
}
