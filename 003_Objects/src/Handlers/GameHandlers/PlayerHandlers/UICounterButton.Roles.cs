namespace Handlers.GameHandlers.PlayerHandlers
{
    public partial class UICounterButton
    {
        /// <summary>What the counter's ability is: still locked (counting towards it), or unlocked.</summary>
        public enum CounterButtonBlockTypes
        {
            AbilityLocked,
            AbilityUnlocked
        }

        public CounterButtonBlockTypes BlockType { get; private set; } = CounterButtonBlockTypes.AbilityLocked;

        public void SetCounter(int count) => SetCount(count);

        public void SetButtonBlock(CounterButtonBlockTypes blockType)
        {
            BlockType = blockType;
            if (blockType == CounterButtonBlockTypes.AbilityLocked) LockButton();
            else UnlockButton();
        }

        /// <summary>Gives a button made in code the badge parts the inspector gives a prefab.</summary>
        internal void SetUpParts(TMPro.TextMeshProUGUI text, UnityEngine.UI.Image background)
        {
            if (counterText == null) counterText = text;
            if (counterTextBackground == null) counterTextBackground = background;
        }

        public int Count => currentCount;

        public bool IsLocked => lockButton;

        /// <summary>Shows the button, or hides it.</summary>
        public void ToggleActivation(bool active) => gameObject.SetActive(active);

        /// <summary>Locks the count (it no longer goes up or down), or unlocks it.</summary>
        public void ToggleLock(bool locked)
        {
            if (locked) LockButton();
            else UnlockButton();
        }

        public void Hide() => gameObject.SetActive(false);

        /// <summary>Takes the button off the HUD.</summary>
        public void RemoveButton() => Destroy(gameObject);
    }
}
