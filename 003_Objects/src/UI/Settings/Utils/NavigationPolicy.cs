using UnityEngine;
using UnityEngine.UI;

namespace UI.Settings.Utils
{
    /// <summary>Whether a navigated row goes round from its last item to its first.</summary>
    public enum WrapModeEnum
    {
        NoWrap,
        Wrap
    }

    /// <summary>Sets a behaviour's selectables to lead to one another, in a column or a row.</summary>
    public class NavigationPolicy
    {
        private readonly MonoBehaviour owner;

        private NavigationPolicy(MonoBehaviour owner) => this.owner = owner;

        public static NavigationPolicy Build(MonoBehaviour owner) => new NavigationPolicy(owner);

        /// <summary>The items lead up and down to one another, in order.</summary>
        public NavigationPolicy ManageVertically(Selectable[] items, WrapModeEnum wrap) => Manage(items, wrap, true);

        /// <summary>The items lead left and right to one another, in order.</summary>
        public NavigationPolicy ManageHorizontally(Selectable[] items, WrapModeEnum wrap) => Manage(items, wrap, false);

        private NavigationPolicy Manage(Selectable[] items, WrapModeEnum wrap, bool vertical)
        {
            for (int i = 0; i < items.Length; i++)
            {
                if (items[i] == null)
                    continue;
                Selectable previous = i > 0 ? items[i - 1] : wrap == WrapModeEnum.Wrap ? items[items.Length - 1] : null;
                Selectable next = i < items.Length - 1 ? items[i + 1] : wrap == WrapModeEnum.Wrap ? items[0] : null;
                Navigation navigation = new Navigation { mode = Navigation.Mode.Explicit };
                if (vertical)
                {
                    navigation.selectOnUp = previous;
                    navigation.selectOnDown = next;
                }
                else
                {
                    navigation.selectOnLeft = previous;
                    navigation.selectOnRight = next;
                }
                items[i].navigation = navigation;
            }
            return this;
        }
    }
}
