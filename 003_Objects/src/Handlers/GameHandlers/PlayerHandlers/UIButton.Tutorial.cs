namespace Handlers.GameHandlers.PlayerHandlers
{
    public partial class UIButton
    {
        /// <summary>Whether the button is on the HUD (shown and usable).</summary>
        public bool isOn
        {
            get => gameObject.activeSelf;
            set => gameObject.SetActive(value);
        }
    }
}
