using System;
using UnityEngine;
using UnityEngine.UI;

public partial class TutorialBox
{
    /// <summary>A role's tile in the box: its icons, their colours per state, and the role's item.</summary>
    [Serializable]
    public class RoleDisplay
    {
        public Image roleFrontIcon;
        public Color roleFrontIconLocked = new Color(0.3f, 0.3f, 0.3f, 1f);
        public Color roleFrontIconInactive = new Color(0.6f, 0.6f, 0.6f, 1f);
        public Color roleFrontIconReset = Color.white;
        public Image roleLogo;
        public Color roleLogoLocked = new Color(0.3f, 0.3f, 0.3f, 1f);
        public Color roleLogoInactive = new Color(0.6f, 0.6f, 0.6f, 1f);
        public Color roleLogoReset = Color.white;
        public Image roleBackIcon;
        public TutorialItem item;
    }

    /// <summary>The box's role tiles, in the tutorial manager's role order.</summary>
    public RoleDisplay[] roleDisplays = Array.Empty<RoleDisplay>();

    /// <summary>The tile shown now.</summary>
    public int currentRole;
}
