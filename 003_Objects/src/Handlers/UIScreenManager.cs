using ClawMachine;
using UnityEngine;

namespace Handlers
{
    /// <summary>
    /// The menu screens' shared parts: the customize screen's currencies, the rune icon and the
    /// name plate's reward sprites.
    /// </summary>
    public class UIScreenManager : Singleton<UIScreenManager>
    {
        /// <summary>The customize screen's currency icons and the player's balances.</summary>
        [System.Serializable]
        public class CustomizeScreen
        {
            /// <summary>The currency's icon first, the token's second.</summary>
            public Sprite[] currencySprites = new Sprite[2];

            public long currency => CurrencyManager.instance.GetBalance(nameof(ECurrencyType.Currency));

            public long token => CurrencyManager.instance.GetBalance(nameof(ECurrencyType.Token));
        }

        /// <summary>An icon with a count beside it (the rune reward's).</summary>
        [System.Serializable]
        public class CountIcon
        {
            public GameObject root;
            public UnityEngine.UI.Image image;
            public TMPro.TMP_Text text;
            public Sprite[] icons = new Sprite[0];

            public int IconIndex { get; private set; }

            public void SetIcon(int index)
            {
                IconIndex = index;
                if (image != null && index >= 0 && index < icons.Length)
                    image.sprite = icons[index];
            }

            public void SetActive(bool active)
            {
                if (root != null) root.SetActive(active);
            }

            public void SetText(string value)
            {
                if (text != null) text.text = value;
            }
        }

        [System.Serializable]
        public class Runes
        {
            public CountIcon RuneIcon = new CountIcon();
        }

        /// <summary>The sprites the name plate shows for each kind of reward.</summary>
        [System.Serializable]
        public class NamePlate
        {
            public Sprite BannerSprite;
            public Sprite EXPSprite;
            public Sprite AchievementsSprite;
            public Sprite PassportSprite;
        }

        public CustomizeScreen CustomizeHandler = new CustomizeScreen();
        public Runes RuneController = new Runes();
        public NamePlate NamePlateController = new NamePlate();
    }
}
