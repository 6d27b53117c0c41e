using UnityEngine;
using UnityEngine.UI;

public partial class GameModesData
{
    /// <summary>The menu entry of the mode; its GameMode is the mode's data.</summary>
    public ModeBubble GetBubbleData(EGameMode mode)
    {
        GameModeData data = modesMenu[mode];
        data.menuInfos.GameMode = data;
        return data.menuInfos;
    }

    /// <summary>
    /// The bubble's look in the mode select screen: its images, colours, placement and materials.
    /// </summary>
    public partial class ModeBubble
    {
        [Header("Mode select bubble")]
        public Image Image;
        public Image Bubble;
        public Sprite LockedSprite;
        public Color ActiveColor = Color.white;
        public Color ActiveBubbleColor = Color.white;
        public Vector3 ImageOffset;
        public Vector3 ImageScale = Vector3.one;
        public Material Material;
        public Material ShadowMaterial;

        /// <summary>The mode's data, as GetBubbleData last handed it.</summary>
        [System.NonSerialized]
        public GameModeData GameMode;

        /// <summary>The bubble's picture: the mode's icon.</summary>
        public Sprite BubbleSprite => icon;
    }
}
