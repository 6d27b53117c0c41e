using UnityEngine;

/// <summary>
/// A map entity as the terror mode sees it: whose it is, where it stands, and the sound events
/// it plays.
/// </summary>
public abstract partial class EntityControllerBase
{
    /// <summary>A sound event, by its reference (an event path).</summary>
    public class SoundReference
    {
        public string data;

        public SoundReference(string data) => this.data = data;
    }

    public class EntitySound
    {
        public SoundReference sound;

        public EntitySound(string eventPath) => sound = new SoundReference(eventPath);
    }

    /// <summary>The sounds of the entity's actions.</summary>
    public class EntitySFX
    {
        public class Events
        {
            public EntitySound kill_success = new EntitySound("event:/Terror_Manager_SFX/SFX/Default_Kill/Success");
        }

        public Events events = new Events();
    }

    /// <summary>The sounds of the entity's own state.</summary>
    public class EntityAudioData
    {
        public class Attributes
        {
            public EntitySound expired = new EntitySound("event:/Terror_Manager_SFX/SFX/Default/Expired");
        }

        public Attributes attributes = new Attributes();
    }

    public EntitySFX base_SFX = new EntitySFX();
    public EntityAudioData entityAudioData = new EntityAudioData();

    /// <summary>The user the entity belongs to (its id).</summary>
    public virtual string player => id;

    /// <summary>Where the entity stands in the world.</summary>
    public Vector3 worldLocation => transform.position;

    public EntityControllerBase entityControllerBase => this;
}
