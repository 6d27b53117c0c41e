/*
 * Tracks one cobweb's clearing stages by stepping through its sprites, at most one step per
 * second, and counts it as cleared on the last sprite; for example, four sprites need three steps.
 */
using UnityEngine;
using UnityEngine.UI;

public class Cobweb : MonoBehaviour
{
    private int currentSpriteIndex;
    private float lastClear;
    
    [SerializeField] Sprite[] sprites;
    [SerializeField] ClearCobwebs parent;
    
    public bool Cleared => currentSpriteIndex >= sprites.Length - 1;

    private void OnEnable()
    {
        gameObject.GetComponent<Image>().sprite = sprites[currentSpriteIndex = 0];
    }

    public void ClearWeb()
    {
        if (Cleared) return;

        if (Time.time - lastClear >= 1f)
        {
            gameObject.GetComponent<Image>().sprite = sprites[++currentSpriteIndex];
            parent.PlayClearSFX();
            lastClear = Time.time;
        }
    }
}
