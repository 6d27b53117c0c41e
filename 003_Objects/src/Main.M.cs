using System;
using System.Collections.Generic;
using Photon.Pun;
using UnityEngine;

public static partial class Main
{
    /// <summary>The station's services, as the task panels reach them: Main.M.Dialog, .Session, .SfxGroup, .Steam.</summary>
    public static Services M => GetService<Services>();

    /// <summary>The services of Main.M.</summary>
    public class Services
    {
        public readonly DialogService Dialog = new DialogService();
        public readonly SessionService Session = new SessionService();
        public readonly SfxGroupService SfxGroup = new SfxGroupService();
        public readonly SteamService Steam = new SteamService();
    }

    /// <summary>Lines the local character says (shown by whoever listens to OnSay).</summary>
    public class DialogService
    {
        public event Action<string> OnSay;

        /// <summary>The line said last; empty before any.</summary>
        public string LastLine { get; private set; } = string.Empty;

        public void Say(string line)
        {
            LastLine = line;
            OnSay?.Invoke(line);
        }
    }

    /// <summary>
    /// Text the session's players share under keys (such as a meeting's status); each key keeps the
    /// values added under it, and Get gives the latest.
    /// </summary>
    public class SessionService
    {
        private readonly Dictionary<string, List<string>> data = new Dictionary<string, List<string>>();

        public void Add(string key, string value)
        {
            if (!data.TryGetValue(key, out List<string> values))
                data[key] = values = new List<string>();
            values.Add(value);
        }

        /// <summary>The latest value under the key; the key itself when none was added.</summary>
        public string Get(string key) =>
            key != null && data.TryGetValue(key, out List<string> values) && values.Count > 0 ? values[values.Count - 1] : key;

        /// <summary>How many values were added under the key.</summary>
        public int GetSessionDataCount(string key) =>
            key != null && data.TryGetValue(key, out List<string> values) ? values.Count : 0;

        public void Clear() => data.Clear();
    }

    /// <summary>
    /// The station's named sounds: each SfxID plays the audio manager's clip of that name on its own
    /// source, once or looping, until stopped.
    /// </summary>
    public class SfxGroupService
    {
        private readonly Dictionary<SfxID, AudioSource> sources = new Dictionary<SfxID, AudioSource>();
        private GameObject holder;

        private AudioSource SourceOf(SfxID id)
        {
            if (sources.TryGetValue(id, out AudioSource source) && source != null)
                return source;
            if (holder == null)
            {
                holder = new GameObject("Main.SfxGroup");
                UnityEngine.Object.DontDestroyOnLoad(holder);
            }
            source = holder.AddComponent<AudioSource>();
            source.playOnAwake = false;
            sources[id] = source;
            return source;
        }

        public void Play(SfxID id, SoundSfxType type = SoundSfxType.OneShot)
        {
            AudioClip clip = AudioManager.Instance != null ? AudioManager.Instance.GetSfx(id.ToString()) : null;
            if (clip == null) return;
            AudioSource source = SourceOf(id);
            source.clip = clip;
            source.loop = type == SoundSfxType.Loop;
            if (!(source.loop && source.isPlaying))
                source.Play();
        }

        public void Stop(SfxID id)
        {
            if (sources.TryGetValue(id, out AudioSource source) && source != null)
                source.Stop();
        }

        /// <summary>Plays a clip once, over whatever else plays.</summary>
        public void SpawnOneShot(AudioClip clip)
        {
            if (clip != null && AudioManager.Instance != null)
                AudioManager.PlayOneShotSound(clip);
        }
    }

    /// <summary>The online session (the lobby the players share).</summary>
    public class SteamService
    {
        public bool IsConnected => PhotonNetwork.IsConnected;

        public bool InLobby() => PhotonNetwork.InRoom;

        /// <summary>Whether the local player hosts the session.</summary>
        public bool IsSessionHost() => PhotonNetwork.IsMasterClient;
    }
}
