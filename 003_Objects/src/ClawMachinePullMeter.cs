/*
 * Puts the given sprite on the UI Image assigned in the Inspector.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClawMachinePullMeter : MonoBehaviour
{
    [SerializeField] private Image image;
    
    public void SetPullSprite(Sprite sprite, bool isSeasonal)
    {
        image.SetSpriteSafe(sprite);
    }
}
