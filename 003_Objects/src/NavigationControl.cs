using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// While enabled, the selectable it sits on takes part in the UI's navigation; disabled, the
/// selectable is skipped by moves.
/// </summary>
public class NavigationControl : MonoBehaviour
{
    private void OnEnable() => SetMode(Navigation.Mode.Automatic);

    private void OnDisable() => SetMode(Navigation.Mode.None);

    private void SetMode(Navigation.Mode mode)
    {
        if (!TryGetComponent(out Selectable selectable))
            return;
        Navigation navigation = selectable.navigation;
        navigation.mode = mode;
        selectable.navigation = navigation;
    }
}
