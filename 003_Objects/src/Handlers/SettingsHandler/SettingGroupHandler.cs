/*
 * Component holding two inspector-hidden lists of child objects: setting children and other
 * children.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Handlers.SettingsHandler;

public partial class SettingGroupHandler : MonoBehaviour
{
    private bool otherSettingsActive;

    [HideInInspector]
    public List<GameObject> settingChildren;

    [HideInInspector]
    public List<GameObject> otherChildren;
}
