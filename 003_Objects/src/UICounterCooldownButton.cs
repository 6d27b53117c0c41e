/*
 * Adds a numeric counter badge to a cooldown button. SetCount picks a text material, shows and
 * colours the badge background if it is hidden, then stores and prints the count.
 * CheckToRemoveCounter then hides the badge again for counts of zero or below. The icon helpers
 * style the counter text's first child.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public partial class UICounterCooldownButton : UICooldownButton
{
    [SerializeField] private Image counterTextBackground;

    [SerializeField] private TextMeshProUGUI counterText;

    [SerializeField] private Material[] counterTextMaterials;
    protected int currentCount;

    public void SetCount(int newCount, bool thickOutline = false)
    {
        
        // Example: a parent whose first child is named Visual gives index 3, or 4 with
        // thickOutline. Otherwise it gives 2 or 3. So counterTextMaterials must reach index 4 for
        // the Visual case with a thick outline.
        int vertices = transform.parent.GetChild(0).name == "Visual" ? 3 : 2;
        if (thickOutline) vertices++;
        
        counterText.fontMaterial = counterTextMaterials[vertices];
        
        // Colouring is reapplied only when the background goes from hidden to shown, not on every
        // count change.
        switch (!counterTextBackground.gameObject.activeSelf)
        {
            case true:
                ThemeSystem.ApplyColoring2(counterTextBackground, true);
                counterTextBackground.gameObject.SetActive(true);
                break;
        }

        currentCount = newCount;
        counterText.text = $"{currentCount}";

        // Runs after the text is set, so a count of 0 or less blanks the text and hides the
        // background in the same call.
        CheckToRemoveCounter();
    }

    public void SetCountIcon(Sprite icon, float width, float height, Color color)
    {
        // The counter text's first child must carry an Image. The scale helper below targets the
        // same child.
        Image i = counterText.transform.GetChild(0).GetComponent<Image>();
        i.sprite = icon;
        i.rectTransform.sizeDelta = new Vector2(width, height);
        i.color = color;
    }

    public void SetCountIconScale(float scale)
    {
        counterText.transform.GetChild(0).localScale = scale * Vector3.one;
    }

    private void CheckToRemoveCounter()
    {
        switch (currentCount)
        {
            case <= 0:
                counterText.text = "";
                counterTextBackground.gameObject.SetActive(false);
                break;
        }
    }

    public int GetCurrentCount()
    {
        return currentCount;
    }
}
