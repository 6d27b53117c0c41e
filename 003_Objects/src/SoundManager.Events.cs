using UnityEngine;

public partial class SoundManager
{
    /// <summary>Plays the sound events the entities' data names, on the objects given.</summary>
    public class SoundEventHandler
    {
        private readonly SoundManager manager;

        public SoundEventHandler(SoundManager manager) => this.manager = manager;

        /// <summary>Plays the sound the data reference names from the target; spatial makes it a 3D sound.</summary>
        public void PlayFromDataReference(string data, Transform target, bool spatial)
        {
            if (!string.IsNullOrEmpty(data) && target != null)
                manager.PlaySoundOnObject(data, target.gameObject, spatial, 1f);
        }
    }

    private SoundEventHandler events;

    public SoundEventHandler eventHandler => events ??= new SoundEventHandler(this);
}
