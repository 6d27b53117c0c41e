/*
 * Styles a main UI button on top of SimpleUIButtonHandler. UpdateButton runs the base update, may
 * switch main-override mode, sets canvas sorting for each layer, then scales, colours and
 * positions the border, shadow, feather, fill, highlight and text. It also runs in the editor,
 * where it renames the object and resets layer offsets. The full styling applies only while this
 * button is TweaksMainWeek4.currentMainButton and is active or in the editor; otherwise, in play,
 * it greys everything out. SetInactive, SetCTA and SetNormal change flags or the fill directly,
 * and the next styling pass may overwrite them.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[ExecuteInEditMode]
public partial class MainUIButtonHandler : SimpleUIButtonHandler
    {
        /// <summary>
        /// Accessors that expose selection state and the border, feather border, fill and highlight
        /// images to other code.
        /// </summary>
        public bool GetIsSelected()
        {
            return isSelected;
        }

        public Image GetBorder()
        {
            return border;
        }

        public Image GetFeatherBorder()
        {
            return featherBorder;
        }

        public Image GetFill()
        {
            return fill;
        }

        public Image GetHighlight()
        {
            return highlight;
        }

        /// <summary>
        /// Set by TiltButton; in the styling pass it, like isSelected, picks the outline font for
        /// an active button.
        /// </summary>
        [SerializeField] private bool isTilted;
        /// <summary>
        /// With an inactive button in play mode, UpdateButton stops right after the base update,
        /// freezing its current look.
        /// </summary>
        [SerializeField] private bool lockInButton;
        [SerializeField] private Image shadow;
        [SerializeField] private Image border;
        [SerializeField] private Image feather;
        [SerializeField] private Image featherBorder;
        [SerializeField] private Sprite selectedBorder;
        [SerializeField] private Sprite normalBorder;
        [SerializeField] private TMP_Asset outlineFont;
        [SerializeField] private TMP_Asset normalFont;
        [SerializeField] private TextMeshProUGUI dropFont;
        /// <summary>
        /// When it differs from isMain, UpdateButton switches the button into or out of
        /// main-override mode.
        /// </summary>
        [SerializeField] private bool isMainOverride;

        [SerializeField] private bool interactableWhenInactive;

        [SerializeField] private bool overwriteAutoSizing;

        [SerializeField] public Button button;
        [SerializeField] private Image highlight;

        protected override void Awake()
        {
            base.Awake();
        }
        
        /// <summary>
        /// Re-enables the button in play mode; UpdateButton may disable it again while inactive.
        /// </summary>
        private void OnEnable()
        {
            if (Application.isPlaying) button.enabled = true;
        }

        private void Update()
        {
            base.Update();
        }
        
        public void TiltButton(bool status)
        {
            isTilted = status;
        }

        /// <summary>
        /// Registers this as TweaksMainWeek4.currentMainButton before the base update; the styling
        /// block below runs only if it is still the current button afterwards.
        /// </summary>
        public override void UpdateButton()
        {
            TweaksMainWeek4.currentMainButton = this;
            base.UpdateButton();

            if (isInactive && lockInButton && Application.isPlaying) return;

            if (isMain != isMainOverride)
            {
                if (isMainOverride)
                {
                    // Entering override mode disables the collider and button so the button no
                    // longer takes input.
                    GetComponent<PolygonCollider2D>().enabled = false;
                    button.enabled = false;

                    screenNotchMethod = false;
                    screenMainOffset = true;
                    worldSpaceOverride = true;
                    // Doubles on each call where isMain still differs from the override, so 4
                    // becomes 8 and then 16.
                    borderThicknessSelected *= 2;

                    SetInactive();
                }
                else
                {
                    // Leaving override mode restores thickness 4 and a white fill through
                    // SetNormal.
                    screenNotchMethod = false;
                    screenMainOffset = false;
                    worldSpaceOverride = false;
                    borderThicknessSelected = 4;

                    SetNormal();
                }
            }

            // Canvas sorting puts fill above highlight, shadow, feather, feather border and button
            // in that order.
            SimpleUI tester = GetComponent<SimpleUI>();
            if (tester != null)
            {
                // layerOrder is 1 only when the current height equals sizeSpawnWaystation and
                // sorting is 0, otherwise 0; with 1, fill sorts at -1 and the button at -9.
                int layerOrder = Convert.ToInt32(tester.currHeight == tester.sizeSpawnWaystation && tester.sorting == 0);

                fill.GetComponent<Canvas>().overrideSorting = true;
                fill.GetComponent<Canvas>().sortingOrder = -2 + layerOrder;

                if (highlight != null)
                {
                    highlight.GetComponent<Canvas>().overrideSorting = true;
                    highlight.GetComponent<Canvas>().sortingOrder = -3 + layerOrder;
                }

                shadow.GetComponent<Canvas>().overrideSorting = true;
                shadow.GetComponent<Canvas>().sortingOrder = -4 + layerOrder;
                feather.GetComponent<Canvas>().overrideSorting = true;
                feather.GetComponent<Canvas>().sortingOrder = -5 + layerOrder;
                featherBorder.GetComponent<Canvas>().overrideSorting = true;
                featherBorder.GetComponent<Canvas>().sortingOrder = -6 + layerOrder;

                button.GetComponent<Canvas>().overrideSorting = true;
                button.GetComponent<Canvas>().sortingOrder = -10 + layerOrder;
            }

            // In the editor the object is renamed after its text, moved to the UI_InputButton
            // layer, and the Final child's legacy Text disabled and placed at buttonOffset.
            if (!Application.isPlaying)
            {
                gameObject.name = "UI_MainButton (" + currText + ")";
                gameObject.layer = LayerMask.NameToLayer("UI_InputButton");

                final.transform.name = "Final";
                final.transform.GetComponent<Text>().enabled = false;
                final.transform.GetComponent<RectTransform>().localPosition = buttonOffset;
            }
            else
            {
                // In play the button takes input only while not inactive.
                button.enabled = !isInactive;
            }

            // Full styling runs in the editor at any time, and in play only for an active button
            // that is still the current main button.
            if ((!Application.isPlaying || !isInactive) && TweaksMainWeek4.currentMainButton == this)
            {
                finalMotion.currentImage = null;

                if (isHighlighter)
                {
                    highlight.enabled = true;

                    // Width is size plus 8, minus twice borderThickness when moveHighlighter is
                    // set and thickness is non-zero, over the mask size or the sprite width;
                    // size.x 200, thickness 4 and sprite width 100 give (200 - 8 + 8) / 100 = 2.
                    highlight.rectTransform.localScale = moveHighlighter && borderThickness != 0 ? new Vector2(
                        (size.x - borderThickness * 2f + 8f)
                        / (highlighter
                            ? highlightMask.GetComponent<RectTransform>().GetSize().x
                            : highlight.sprite.rect.width),
                        (size.y - borderThickness * 2f + 8f)
                        / (highlighter ? highlightMask.GetComponent<RectTransform>().GetSize().y
                            : highlight.sprite.rect.height))
                        : new Vector2(
                            (size.x + 8f)
                            / (highlighter
                                ? highlightMask.GetComponent<RectTransform>().GetSize().x
                                : highlight.sprite.rect.width),
                            (size.y + 8f)
                            / (highlighter ? highlightMask.GetComponent<RectTransform>().GetSize().y
                                : highlight.sprite.rect.height));

                    highlight.rectTransform.localRotation = Quaternion.Euler(0f, 0f, isRotated ? 90f : 0f);
                }
                else
                {
                    highlight.enabled = false;
                }

                border.enabled = true;
                // Border scales to exactly the button size.
                border.rectTransform.localScale = new Vector3(size.x / border.sprite.rect.width,
                    size.y / border.sprite.rect.height, 1f);

                // Shadow, feather, feather border and fill extend by the border thickness on each
                // side; size.x 200, thickness -4 and sprite width 104 give 208 / 104 = 2.
                shadow.rectTransform.localScale = new Vector3(
                    (size.x + Mathf.Abs(borderThickness) * 2) / shadow.sprite.rect.width,
                    (size.y + Mathf.Abs(borderThickness) * 2) / shadow.sprite.rect.height, 1f);
                feather.rectTransform.localScale = new Vector3(
                    (size.x + Mathf.Abs(borderThickness) * 2) / feather.sprite.rect.width,
                    (size.y + Mathf.Abs(borderThickness) * 2) / feather.sprite.rect.height, 1f);
                featherBorder.rectTransform.localScale = new Vector3(
                    (size.x + Mathf.Abs(borderThickness) * 2) / featherBorder.sprite.rect.width,
                    (size.y + Mathf.Abs(borderThickness) * 2) / featherBorder.sprite.rect.height, 1f);
                fill.rectTransform.localScale = new Vector3(
                    (size.x + Mathf.Abs(borderThickness) * 2) / fill.sprite.rect.width,
                    (size.y + Mathf.Abs(borderThickness) * 2) / fill.sprite.rect.height, 1f);

                // Each label needs a child named "Final" text, which gets the auto-sized font size
                // and an outline that contrasts with the label colour.
                foreach (TextMeshProUGUI txtHelper in txt)
                {
                    TextMeshProUGUI fakeHelper = txtHelper.transform.Find("Final").GetComponent<TextMeshProUGUI>();
                    fakeHelper.enabled = true;
                    fakeHelper.fontSize = GetComponent<LocalizeAutoFontSize>()
                        .GetUpdatedFontSize(fakeHelper, txtHelper.text);
                    fakeHelper.outlineColor =
                        txtHelper.color == Color.black ? Color.white : Color.black;
                    fakeHelper.outlineWidth = txtHelper.outlineWidth;

                    // In override mode only the text colour changes; otherwise the font is also
                    // outline when selected or tilted and active, and selected text is dark.
                    if (isMainOverride)
                    {
                        txtHelper.color = isNotActive ? new Color(0.6f, 0.6f, 0.6f) : new Color(1f, 1f, 1f);
                    }
                    else
                    {
                        txtHelper.font =
                            (isSelected || isTilted) && !isInactive
                                ? outlineFont as TMP_FontAsset
                                : normalFont as TMP_FontAsset;

                        txtHelper.color = isNotActive ? new Color(0.6f, 0.6f, 0.6f) :
                            isSelected
                                ? new Color(0.1568627f, 0.1960784f, 0.2196079f)
                                : new Color(1f, 1f, 1f);
                    }
                }

                // Values 0 to 3 pick fixed border colours; any other value leaves the border
                // colour as it was.
                switch (borderColor)
                {
                    case 0:
                        border.color = new Color(1f, 0.2509804f, 0.2823529f);
                        break;

                    case 1:
                        border.color = new Color(0f, 0.8509805f, 0.5372549f);
                        break;

                    case 2:
                        border.color = new Color(1f, 0.7843137f, 0f);
                        break;

                    case 3:
                        border.color = new Color(1f, 1f, 1f);
                        break;
                }

                // Feathers and fill take styleColor only when active, the fill only when also
                // selected; feather border and highlight need overridingColor for it.
                shadow.color = new Color(0f, 0f, 0f, 0.1f);
                feather.color = isNotActive ? new Color(1f, 1f, 1f) : styleColor;
                featherBorder.color = isNotActive
                    ? new Color(1f, 1f, 1f)
                    : !overridingColor ? new Color(1f, 1f, 1f) : styleColor;
                fill.color = isNotActive ? new Color(0.6f, 0.6f, 0.6f) :
                    isSelected ? styleColor : new Color(1f, 1f, 1f);

                if (highlight != null)
                {
                    highlight.color = isNotActive
                        ? new Color(0.6f, 0.6f, 0.6f)
                        : !overridingColor
                            ? new Color(1f, 1f, 1f)
                            : styleColor;
                }
            }
            else if (Application.isPlaying)
            {
                // Greyed look for an inactive or non-current button in play: border, highlight and
                // Final copies hidden, shadow faded to alpha 0.05.
                finalMotion.currentImage = null;

                if (highlight != null)
                {
                    highlight.enabled = false;
                }

                border.enabled = false;

                foreach (TextMeshProUGUI txtHelper in txt)
                {
                    txtHelper.transform.Find("Final").GetComponent<TextMeshProUGUI>().enabled = false;
                    txtHelper.color = new Color(0.6f, 0.6f, 0.6f);
                }

                shadow.color = new Color(0f, 0f, 0f, 0.05f);
                feather.color = new Color(1f, 1f, 1f);
                featherBorder.color = new Color(1f, 1f, 1f);
                fill.color = new Color(0.6f, 0.6f, 0.6f);
            }

            // Editor positions are fixed offsets so authored prefabs look the same every time.
            if (!Application.isPlaying)
            {
                shadow.rectTransform.localPosition = new Vector3(2.5f, -2.5f, 1f);

                feather.rectTransform.localPosition = new Vector3(0f, 0f, 0f);
                feather.rectTransform.localRotation = Quaternion.Euler(0f, 0f, 0f);

                featherBorder.rectTransform.localPosition = new Vector3(0f, 0f, 0f);
                featherBorder.rectTransform.localRotation = Quaternion.Euler(0f, 0f, 0f);

                fill.rectTransform.localPosition = new Vector3(0f, 0f, 1f);
                fill.rectTransform.localRotation = Quaternion.Euler(0f, 0f, 0f);
            }
            else if (isOptionsOrBackButton || isHighlighter)
            {
                // Options, back and highlighter buttons use a fixed shadow drop and rotate their
                // layers 90 degrees when isRotated.
                shadow.rectTransform.localPosition = new Vector3(0f, -3f, 0f);

                feather.rectTransform.localPosition = new Vector3(0f, 0f, 0f);
                feather.rectTransform.localRotation = Quaternion.Euler(0f, 0f, isRotated ? 90f : 0f);

                featherBorder.rectTransform.localPosition = new Vector3(0f, 0f, 0f);
                featherBorder.rectTransform.localRotation = Quaternion.Euler(0f, 0f, isRotated ? 90f : 0f);

                fill.rectTransform.localPosition = new Vector3(0f, 0f, 0f);
                fill.rectTransform.localRotation = Quaternion.Euler(0f, 0f, isRotated ? 90f : 0f);
            }
            else
            {
                if (!worldSpaceOverride)
                {
                    // With h = heightIsHorizontal.ReturnOneIfTrue(), the notch shadow x is 5 - 5h;
                    // otherwise x is -10 + 20·currHeight - 5h with disableSubOrganizerMode, or 10
                    // - 25·currHeight - 5h without, so currHeight 1 and h 0 give 10 or -15.
                    shadow.rectTransform.localPosition = screenNotchMethod
                        ? new Vector3(0f - heightIsHorizontal.ReturnOneIfTrue() * 5f + 5f, -1.5f)
                        : TweaksMainWeek4.disableSubOrganizerMode
                            ? new Vector3(
                                -10f + 15f * currHeight - heightIsHorizontal.ReturnOneIfTrue() * 5f +
                                5f * currHeight, -1f)
                            : new Vector3(
                                10f - 30f * currHeight - heightIsHorizontal.ReturnOneIfTrue() * 5f +
                                5f * currHeight, -1f);
                }
                else
                {
                    // Each axis uses s = 2·movePosition - 1; with movePositionX 1, centerX 40 and
                    // shadowPadding 2, x = 1·(40 - 32) + 2 = 10.
                    shadow.rectTransform.localPosition = new Vector3(
                        (2 * movePositionX - 1) * (centerX - 32) + shadowPadding * (2 * movePositionX - 1),
                        (2 * movePositionY - 1) * (centerY - 16) + shadowPadding * (2 * movePositionY - 1), 0);
                }

                feather.rectTransform.localPosition = new Vector3(0f, 0f, 0f);
                feather.rectTransform.localRotation = Quaternion.Euler(0f, 0f, 0f);

                featherBorder.rectTransform.localPosition = new Vector3(0f, 0f, 0f);
                featherBorder.rectTransform.localRotation = Quaternion.Euler(0f, 0f, 0f);

                fill.rectTransform.localPosition = new Vector3(0f, 0f, 0.1f);
                fill.rectTransform.localRotation = Quaternion.Euler(0f, 0f, 0f);
            }

            // Shadow rotation copies the fill's current z angle.
            shadow.rectTransform.localRotation = Quaternion.Euler(0f, 0f,
                (heightIsHorizontal ? fill : fill).rectTransform.localEulerAngles.z);

            if (!Application.isPlaying)
                return;

            // In play the Final object's LocalizeAutoFontSize is disabled after every update,
            // since font sizes are set in the styling pass above.
            final.GetComponent<LocalizeAutoFontSize>().enabled = false;
        }
        
        /// <summary>
        /// Writes the raw text to every label, bypassing localization.
        /// </summary>
        public void SetText(string replaceText)
        {
            foreach (TextMeshProUGUI txtHelper in txt)
            {
                txtHelper.text = replaceText;
            }
        }

        /// <summary>
        /// Hands the key to LocalizeButton for both of its text settings.
        /// </summary>
        public void SetText(string key, string fallback)
        {
            GetComponent<LocalizeButton>().UpdateTextSettings(key, key);
        }

        public void SetAutoFontSize(bool auto)
        {
            foreach (TextMeshProUGUI txtHelper in txt)
            {
                txtHelper.enableAutoSizing = auto;
            }
        }

        /// <summary>
        /// Only sets both inactive flags; the look changes on the next UpdateButton.
        /// </summary>
        public void SetInactive()
        {
            isNotActive = isInactive = true;
        }

        /// <summary>
        /// Colours the fill directly; a later styling pass that rewrites fill.color replaces it.
        /// </summary>
        public void SetCTA()
        {
            fill.color = new Color(1f, 0.7843137f, 0f);
        }

        /// <summary>
        /// Resets the fill to white, used when leaving main-override mode.
        /// </summary>
        public void SetNormal()
        {
            fill.color = new Color(1, 1, 1);
        }
    
}
