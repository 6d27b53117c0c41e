/*
 * Toggles both foot splash objects from the keyboard each frame: Q shows them and E hides them,
 * and Q wins if both go down in the same frame.
 */
using UnityEngine;

public class WalkingWaterSplash : MonoBehaviour
{
    public GameObject splashFoot1, splashFoot2;

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Q))
        {
            SetStatus(true);
        }
        else if (Input.GetKeyDown(KeyCode.E))
        {
            SetStatus(false);
        }
    }

    private void SetStatus(bool status)
    {
        splashFoot1.SetActive(status);
        splashFoot2.SetActive(status);
    }
}
