using UnityEngine;

public partial class BaseSoundHandler<TClipType>
{
    private partial struct ClipCache
    {
        /// <summary>Whether the entry's time is over.</summary>
        public bool ExpiredTimestamp() => Time.time >= endTime;
    }
}
