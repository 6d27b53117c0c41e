using System;
using UnityEngine;

namespace Managers.GameManagers
{
    public partial class MallManager
    {
        /// <summary>A lost plushie of the mall: the item it is and where it is worn.</summary>
        [Serializable]
        public class LostPlushie
        {
            public int itemId;
            public EClothSlot slot;
            public GameObject plushie;
        }

        [SerializeField] private LostPlushie[] lostPlushies = new LostPlushie[0];

        /// <summary>Raised when a lost and found item was got: by another player or not, and its state.</summary>
        public static event Action<bool, ELostItemStates> LostAndFoundItemReceived;

        /// <summary>Shows or hides the lost plushie of the item and slot.</summary>
        public static void EnableLostPlushies(bool enable, int itemId, EClothSlot slot)
        {
            MallManager mall = Instance;
            if (mall == null)
                return;
            foreach (LostPlushie lost in mall.lostPlushies)
                if (lost.itemId == itemId && lost.slot == slot && lost.plushie != null)
                    lost.plushie.SetActive(enable);
        }

        public static void OnGetLostAndFoundItem(bool isAnotherPlayerRedeem, ELostItemStates state) =>
            LostAndFoundItemReceived?.Invoke(isAnotherPlayerRedeem, state);
    }
}
