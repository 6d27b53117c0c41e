// LEAD NOTE (remove this line): PassiveButton already stands in 003_Objects/src/PassiveButton.cs (global namespace,
// with OnClick); the copy that was here shadowed it (VentHandler broke). Use that one.
using UnityEngine;
using UnityEngine.Events;

namespace Managers
{
    /// <summary>
    /// A HUD action button: its picture.
    /// </summary>
    public class ActionButton : MonoBehaviour
    {
        public SpriteRenderer graphic;
    }

    /// <summary>
    /// The HUD: the use and kill buttons the role buttons are copied from (made the first time
    /// the HUD is asked for).
    /// </summary>
    public partial class HudManager : MonoBehaviour
    {
        private static HudManager instance;

        public static HudManager Instance => instance != null ? instance : instance = new GameObject(nameof(HudManager)).AddComponent<HudManager>();

        public ActionButton UseButton;
        public ActionButton KillButton;

        private void Awake()
        {
            instance = this;
            UseButton ??= MakeButton(nameof(UseButton));
            KillButton ??= MakeButton(nameof(KillButton));
        }

        private ActionButton MakeButton(string name)
        {
            var holder = new GameObject(name);
            holder.transform.SetParent(transform, false);
            holder.AddComponent<PassiveButton>();
            holder.AddComponent<UnityEngine.UI.Button>();
            var button = holder.AddComponent<ActionButton>();
            button.graphic = holder.AddComponent<SpriteRenderer>();
            // Its caption: each button of the HUD's row holds a first child (a cooldown button's Update reads it).
            new GameObject(name + " Text").transform.SetParent(holder.transform, false);
            return button;
        }
    }
}
