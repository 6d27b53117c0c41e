using UnityEngine;

public partial class AudioManager
{
    /// <summary>
    /// Plays a task panel sound: the clip given, or, with none, the bank sound named after the
    /// category.
    /// </summary>
    public void PlaySFX(Data.Enums.Sound sound, AudioClip clip = null)
    {
        if (clip != null)
            Play(clip);
        else
            Play(sound.ToString());
    }
}
