using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>An item of a navigation chain: its selectable and the ones left and right of it (none at the ends).</summary>
public partial class GamepadNavigationHelper
{
    public Selectable selectable;
    public Selectable left;
    public Selectable right;
}

/// <summary>The collection's chained items (a row navigated left and right).</summary>
public partial class GamepadNavigationHelperCollection
{
    public List<GamepadNavigationHelper> chainHelpers = new List<GamepadNavigationHelper>();
}
