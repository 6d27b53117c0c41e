using System.Collections;
using UnityEngine;

/// <summary>A sound's volume as the tasks ramp it, and playing it on without starting it over.</summary>
public partial class AudioInstance
{
    /// <summary>Moves a sound's volume towards a target, at a rate (volume a second) that may change on the way.</summary>
    public class VolumeRamp
    {
        private readonly AudioInstance owner;
        private float changeRate;

        public VolumeRamp(AudioInstance owner) => this.owner = owner;

        /// <summary>The volume a second a running change moves by from now on.</summary>
        public void SetChangeRate(float rate) => changeRate = rate;

        /// <summary>Moves the volume to the target at the rate (which SetChangeRate may change meanwhile), a frame at a time.</summary>
        public IEnumerator ChangeVolumeToCoroutine(float rate, float target)
        {
            changeRate = rate;
            AudioSource source = owner.Source;
            while (source != null && !Mathf.Approximately(source.volume, target))
            {
                source.volume = Mathf.MoveTowards(source.volume, target, Mathf.Abs(changeRate) * Time.deltaTime);
                yield return null;
            }
        }
    }

    private VolumeRamp ramp;

    /// <summary>The sound's volume ramp.</summary>
    public VolumeRamp volume => ramp ??= new VolumeRamp(this);

    /// <summary>Plays the sound unless it is playing already (then it goes on from where it is).</summary>
    public void PlayNoReset()
    {
        if (Source != null && !Source.isPlaying)
            Source.Play();
    }
}
