/*
 * Turns splash effect objects on and off for players and Godlings inside this trigger, and does
 * nothing while WaterEffectsManager's TrailsOn is false. Entering and leaving switch a player's
 * splashes off. While a player stays, splashes come on only if they pass CheckIfOtherIsLocal and
 * move faster than 0.5, depending on underwater state or the water bounds check. Godlings are
 * switched on in the stay handler under the same speed rule and off only on exit. The splash
 * objects are reached by fixed child indices, so the prefab hierarchy must keep that shape.
 */
using Photon.Voice.Unity;
using UnityEngine;

public class WalkingSplashTrigger : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (WaterEffectsManager.Instance.TrailsOn)
        {
            if (other.CompareTag("Player"))
            {
                if (CheckIfOtherIsLocal(other))
                {
                    // Splash objects sit at child 4, then its child 0, then children 0 and 1; both
                    // results of CheckIfOtherIsLocal switch them off.
                    other.gameObject.transform.GetChild(4).GetChild(0).GetChild(0).gameObject.SetActive(false);
                    other.gameObject.transform.GetChild(4).GetChild(0).GetChild(1).gameObject.SetActive(false);
                }
                else
                {
                    other.gameObject.transform.GetChild(4).GetChild(0).GetChild(0).gameObject.SetActive(false);
                    other.gameObject.transform.GetChild(4).GetChild(0).GetChild(1).gameObject.SetActive(false);
                }
            }
        }
    }

    private void OnTriggerStay2D(Collider2D other)
    {
        if (WaterEffectsManager.Instance.TrailsOn)
        {
            if (other.CompareTag("Player"))
            {
                if (CheckIfOtherIsLocal(other))
                {
                    // Speed is the Rigidbody2D velocity magnitude: 0.4 turns both splashes off,
                    // 0.6 goes on to the water checks.
                    if (other.GetComponent<Rigidbody2D>().velocity.magnitude > 0.5f) //Walking threshhold
                    {
                        // Underwater turns both on; otherwise passing the bounds check against
                        // WaterMeshBounds turns on only child 1. Each branch writes only when its
                        // key object is off, so later stay calls leave it alone.
                        if (other.gameObject.GetComponent<ForegroundController>().IsUnderwater)
                        {
                            if (!other.gameObject.transform.GetChild(4).GetChild(0).GetChild(0).gameObject.activeSelf)
                            {
                                other.gameObject.transform.GetChild(4).GetChild(0).GetChild(0).gameObject.SetActive(true);
                                other.gameObject.transform.GetChild(4).GetChild(0).GetChild(1).gameObject.SetActive(true);
                            }
                        }
                        else if (other.GetComponent<CapsuleCollider2D>().bounds.IsFullyContainedAroundOriginX2D
                            (other.gameObject.transform.position.x, other.gameObject.transform.position.x,
                            WaterEffectsManager.Instance.WaterMeshBounds.min, WaterEffectsManager.Instance.WaterMeshBounds.max))
                        {
                            if (!other.gameObject.transform.GetChild(4).GetChild(0).GetChild(1).gameObject.activeSelf)
                            {
                                other.gameObject.transform.GetChild(4).GetChild(0).GetChild(0).gameObject.SetActive(false);
                                other.gameObject.transform.GetChild(4).GetChild(0).GetChild(1).gameObject.SetActive(true);
                            }
                        }
                    }
                    else
                    {
                        other.gameObject.transform.GetChild(4).GetChild(0).GetChild(0).gameObject.SetActive(false);
                        other.gameObject.transform.GetChild(4).GetChild(0).GetChild(1).gameObject.SetActive(false);
                    }
                }
                else
                {
                    other.gameObject.transform.GetChild(4).GetChild(0).GetChild(0).gameObject.SetActive(false);
                    other.gameObject.transform.GetChild(4).GetChild(0).GetChild(1).gameObject.SetActive(false);
                }
            }
            else if (other.CompareTag("Godling"))
            {
                // Godlings use child 1 instead of child 4. Moving with the bounds check passing or
                // while underwater turns both on, and nothing here turns them off when the Godling
                // slows down.
                if(other.GetComponent<Rigidbody2D>().velocity.magnitude > 0.5f) //Walking threshold
                {
                    if (other.GetComponent<CapsuleCollider2D>().bounds.IsFullyContainedAroundOriginX2D
                            (other.gameObject.transform.position.x, other.gameObject.transform.position.x,
                            WaterEffectsManager.Instance.WaterMeshBounds.min, WaterEffectsManager.Instance.WaterMeshBounds.max) 
                            || other.gameObject.GetComponent<GodlingController>().IsUnderwater)
                    {
                        if (!other.gameObject.transform.GetChild(1).GetChild(0).GetChild(0).gameObject.activeSelf)
                        {
                            other.gameObject.transform.GetChild(1).GetChild(0).GetChild(0).gameObject.SetActive(true);
                            other.gameObject.transform.GetChild(1).GetChild(0).GetChild(1).gameObject.SetActive(true);
                        }
                    }
                }
            }
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (WaterEffectsManager.Instance.TrailsOn)
        {
            if (other.CompareTag("Player"))
            {
                if (CheckIfOtherIsLocal(other))
                {
                    other.gameObject.transform.GetChild(4).GetChild(0).GetChild(0).gameObject.SetActive(false);
                    other.gameObject.transform.GetChild(4).GetChild(0).GetChild(1).gameObject.SetActive(false);
                }
                else
                {
                    other.gameObject.transform.GetChild(4).GetChild(0).GetChild(0).gameObject.SetActive(false);
                    other.gameObject.transform.GetChild(4).GetChild(0).GetChild(1).gameObject.SetActive(false);
                }
            }
            else if (other.CompareTag("Godling"))
            {
                other.gameObject.transform.GetChild(1).GetChild(0).GetChild(0).gameObject.SetActive(false);
                other.gameObject.transform.GetChild(1).GetChild(0).GetChild(1).gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Returns true only when the collider's object has a parent other than this trigger's
    /// transform; an unparented object gives false.
    /// </summary>
    private bool CheckIfOtherIsLocal(Collider2D other)
    {
        var parentObject = other.gameObject.transform.parent;

        if (parentObject != null)
        {
            if (parentObject != this.transform)
            {
                return true;
            }
        }

        return false;
    }

}
