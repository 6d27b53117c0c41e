using System;
using Managers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The button's state, look and layout settings that the styled buttons (MainUIButtonHandler) build on.
/// </summary>
public partial class SimpleUIButtonHandler
{
    /// <summary>The image a motion follows; clearing it stops the motion on the final text.</summary>
    [Serializable]
    public class Motion
    {
        public Image currentImage;
    }

    [SerializeField] protected TextMeshProUGUI[] txt = new TextMeshProUGUI[0];
    /// <summary>The copy of the text drawn on top ("Final").</summary>
    [SerializeField] protected GameObject final;
    [SerializeField] protected Motion finalMotion = new Motion();
    [SerializeField] protected Vector3 buttonOffset;
    [SerializeField] protected Vector2 size;
    [SerializeField] protected float borderThickness;
    [SerializeField] protected float borderThicknessSelected = 4;
    /// <summary>Border colour preset: 0 red, 1 green, 2 yellow, 3 white; any other value keeps the colour.</summary>
    [SerializeField] protected int borderColor = -1;
    [SerializeField] protected bool isHighlighter;
    [SerializeField] protected bool moveHighlighter;
    /// <summary>The highlight is sized against highlightMask instead of its own sprite.</summary>
    [SerializeField] protected bool highlighter;
    [SerializeField] protected GameObject highlightMask;
    [SerializeField] protected bool isRotated;
    [SerializeField] protected bool isOptionsOrBackButton;
    [SerializeField] protected bool heightIsHorizontal;
    [SerializeField] protected float currHeight;
    [SerializeField] protected bool screenNotchMethod;
    [SerializeField] protected bool screenMainOffset;
    [SerializeField] protected bool worldSpaceOverride;
    /// <summary>0 or 1: the side (negative or positive) the shadow is pushed to in world space.</summary>
    [SerializeField] protected int movePositionX, movePositionY;
    [SerializeField] protected float centerX, centerY;
    [SerializeField] protected float shadowPadding;

    protected bool isInactive;
    protected bool isNotActive;

    /// <summary>A main button is laid out at the screen's main offset.</summary>
    protected bool isMain => screenMainOffset;

    protected string currText => txt.Length > 0 ? txt[0].text : text;

    /// <summary>An override colour with some alpha replaces the button type's colour.</summary>
    protected bool overridingColor => selectedColorOverride.a > 0f;

    protected Color styleColor => overridingColor ? selectedColorOverride : colorLibrary[(int)buttonType];

    protected virtual void Awake()
    {
        var button = GetComponent<Button>();
        if (button != null && Application.isPlaying)
            button.onClick.AddListener(() => SoundManager.Ins.PlayOneShot(pressedSound, true));
    }

    protected void Update()
    {
        // In the editor the look refreshes every frame; at runtime through UpdateButton.
        if (!Application.isPlaying)
            UpdateButton();
    }

    /// <summary>
    /// Takes the state from the button type; a main button stays inactive.
    /// </summary>
    public virtual void UpdateButton()
    {
        isNotActive = isInactive = buttonType == ButtonTypes.Inactive || isMain;
    }
}
