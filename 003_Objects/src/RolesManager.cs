using UnityEngine;

/// <summary>The roles' shared look: the colours of the survivors' and the hunters' sides.</summary>
public class RolesManager : Singleton<RolesManager>
{
    public Color survivorColor = new Color(0.29f, 0.62f, 0.91f, 1f);
    public Color hunterColor = new Color(0.85f, 0.24f, 0.24f, 1f);
}
