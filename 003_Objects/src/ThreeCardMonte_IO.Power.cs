using UnityEngine;

public partial class ThreeCardMonte_IO
{
    /// <summary>The panel's sound, played on its own source.</summary>
    private class PanelSound
    {
        private readonly ThreeCardMonte_IO panel;

        public PanelSound(ThreeCardMonte_IO panel) => this.panel = panel;

        public bool IsPlaying() => panel.audioSource != null && panel.audioSource.isPlaying;

        /// <summary>Plays the clip at full volume, in place of what played.</summary>
        public void Play(AudioClip clip)
        {
            AudioSource source = panel.audioSource != null ? panel.audioSource : panel.audioSource = panel.gameObject.AddComponent<AudioSource>();
            source.volume = 1f;
            source.clip = clip;
            source.Play();
        }
    }

    private PanelSound sound;

    private PanelSound Sound => sound ??= new PanelSound(this);

    /// <summary>The gamepad's selection controller while the cards are picked, null while they move.</summary>
    private GamepadCursorController controller;

    /// <summary>The close button's gamepad selectable.</summary>
    [SerializeField] private GamepadCursorSelectable closeButton;

    /// <summary>Whether the cards take the player's pick (on once a shuffle or flip ends).</summary>
    private bool active;

    /// <summary>Set while the cards are out of the player's hands (a pick being flipped).</summary>
    private bool powerOff;

    /// <summary>How far the cards are pushed off their places while out of the player's hands.</summary>
    private Vector2 powerOffset;
}
