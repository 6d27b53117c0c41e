using Managers;
using Managers.GameManagers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneBuilder;

namespace Host
{
    /// <summary>
    /// The tutorial's guide (a tutorial room's): the clippy handler with its message box (a side each, left and right),
    /// its text in a scroll view, and its Next button, which moves the guide on; the main manager holds it. The mode's
    /// in-game UI with its custom texts.
    /// </summary>
    public static partial class MatchScene
    {
        public static readonly Rect TutorialNext = new Rect(1300, 200, 200, 80);

        static void TutorialGuide(GameObject hud)
        {
            GameObject go = Child(hud, "Clippy");
            go.SetActive(false);
            ClippyTutorialManager guide = go.AddComponent<ClippyTutorialManager>();
            Set(guide, "canvas", hud.GetComponent<Canvas>());
            RectTransform panel = UiChild<RectTransform>(go, "Tutorial Panel");
            UiChild<RectTransform>(panel.gameObject, "Left");
            UiChild<RectTransform>(panel.gameObject, "Right");
            Set(guide, "tutorialPanel", panel);
            ScrollRect scroll = UiChild<ScrollRect>(go, "Scroll");
            scroll.viewport = UiChild<RectTransform>(scroll.gameObject, "Viewport");
            scroll.content = UiChild<RectTransform>(scroll.viewport.gameObject, "Content");
            Set(guide, "scrollRect", scroll);
            Set(guide, "tutorialText", UiChild<TextMeshProUGUI>(scroll.content.gameObject, "Text"));
            Parts(guide);
            Button next = Button(go, "Next", TutorialNext);
            next.onClick.AddListener(guide.ShowNextMessage);
            next.gameObject.SetActive(false);
            Set(guide, "nextButton", next);
            go.SetActive(true);
            MainManager.I.clippyHandler = guide;
            // The mode's in-game UI, whose custom texts the guide's script clears.
            InGameUI ui = UiChild<InGameUI>(hud, "In Game UI");
            ui.CustomText = ui.gameObject.AddComponent<CustomInGameText>();
        }
    }
}
