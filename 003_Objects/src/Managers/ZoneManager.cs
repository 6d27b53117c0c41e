using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Managers
{
    /// <summary>The physics layers the roles test against (as masks).</summary>
    [Flags]
    public enum Masks
    {
        Player = 1 << 8,
        Ground = 1 << 9
    }

    /// <summary>The layers objects are put on.</summary>
    public enum Layer
    {
        Default = 0,
        PlayerOnFloor = 10
    }

    /// <summary>
    /// A device of a stache (a vent...).
    /// </summary>
    public class StacheDevice
    {
        public EDeviceType DeviceType;
    }

    /// <summary>
    /// A stache: a hiding place in a room, with its device.
    /// </summary>
    public class Stache
    {
        public string Name;
        public string UniqueStacheID;
        public string RoomName;
        public Vector2 Position;
        public StacheDevice Device = new StacheDevice();

        /// <summary>The stache's spot on the map.</summary>
        public Transform Spot;
    }

    /// <summary>
    /// The staches of the map, by id.
    /// </summary>
    public static class StacheManager
    {
        public static readonly Dictionary<string, Stache> Staches = new Dictionary<string, Stache>();

        public static Stache GetStacheFromID(string id) => id != null && Staches.TryGetValue(id, out var stache) ? stache : null;
    }

    /// <summary>
    /// A zone of the map: its name, its bounds and the staches in it.
    /// </summary>
    public class Zone
    {
        public string Name;
        public Rect Bounds;
        public readonly List<string> RoomStaches = new List<string>();

        public int StacheCount => RoomStaches.Count;
    }

    /// <summary>
    /// The zones of the map.
    /// </summary>
    public static class ZoneManager
    {
        public static readonly List<Zone> Zones = new List<Zone>();

        /// <summary>The zone at the position; false when it is in none.</summary>
        public static bool GetZoneFromPosition(Vector3 position, out Zone zone)
        {
            zone = Zones.FirstOrDefault(z => z.Bounds.Contains(position));
            return zone != null;
        }
    }

    /// <summary>
    /// The eggs the cuckoos laid.
    /// </summary>
    public class EggManager
    {
        public class Egg
        {
            public string Id;
            public string OwnerId;
            public Vector3 Position;
            public Quaternion Rotation;
            public float Size;
        }

        public static EggManager Instance { get; } = new EggManager();

        public readonly List<Egg> Eggs = new List<Egg>();

        public Egg CreateEgg(Vector3 position, Quaternion rotation, float size, string ownerId, string eggId)
        {
            var egg = new Egg { Id = eggId, OwnerId = ownerId, Position = position, Rotation = rotation, Size = size };
            Eggs.Add(egg);
            return egg;
        }

        /// <summary>Removes every egg; answers how many there were.</summary>
        public int RemoveAllEggs()
        {
            int count = Eggs.Count;
            Eggs.Clear();
            return count;
        }
    }

    /// <summary>
    /// A saved value.
    /// </summary>
    public class SavedObject
    {
        public object Value { get; private set; }

        public void SetValue(object value) => Value = value;
    }

    /// <summary>
    /// A player's saved data of one subcategory, by key.
    /// </summary>
    public class SaveSubcategory
    {
        public string PlayerId;
        public string Name;
        public readonly Dictionary<string, SavedObject> Objects = new Dictionary<string, SavedObject>();

        public SavedObject GetOrAddObject(string key)
        {
            if (!Objects.TryGetValue(key, out var saved)) Objects[key] = saved = new SavedObject();
            return saved;
        }
    }

    /// <summary>
    /// The saved data of the players, by subcategory.
    /// </summary>
    public class SaveDatabase
    {
        private readonly Dictionary<(string, string), SaveSubcategory> saved = new Dictionary<(string, string), SaveSubcategory>();
        private readonly Dictionary<(string, string), SaveSubcategory> open = new Dictionary<(string, string), SaveSubcategory>();

        /// <summary>The player's subcategory to work on (the saved one, else a new one).</summary>
        public SaveSubcategory GetPlayerSubcategory(string playerId, string name)
        {
            var key = (playerId, name);
            if (!open.TryGetValue(key, out var subcategory))
                open[key] = subcategory = saved.TryGetValue(key, out var kept) ? kept : new SaveSubcategory { PlayerId = playerId, Name = name };
            return subcategory;
        }

        public void SaveData(SaveSubcategory subcategory)
        {
            if (subcategory != null) saved[(subcategory.PlayerId, subcategory.Name)] = subcategory;
        }

        public bool IsSaved(string playerId, string name) => saved.ContainsKey((playerId, name));
    }

    public class SaveLoadHandler
    {
        public static SaveLoadHandler Instance { get; } = new SaveLoadHandler();

        public SaveDatabase Database { get; } = new SaveDatabase();
    }

    /// <summary>
    /// The game settings of the room, as every mode reads them.
    /// </summary>
    public static class UnifiedSettingsHandler
    {
        public class GameSettings
        {
            public SettingValue<int> KillCooldown = new SettingValue<int> { Value = 30 };
            public SettingValue<float> KillCooldownDecrease = new SettingValue<float> { Value = 0f };
        }

        public static GameSettings MyGameSettings { get; } = new GameSettings();
    }

    /// <summary>
    /// Why a player's role options are updated.
    /// </summary>
    public static class CauseOfActionCommunicator
    {
        public enum UpdateOptionsCause
        {
            RoleSpecific,
            Round
        }
    }

    /// <summary>
    /// The local user as the communication layer knows it.
    /// </summary>
    public static class CommunicationHandler
    {
        public class User
        {
            public string ID => Handlers.GameHandlers.PlayerHandlers.PlayableEntity.Instance != null ? Handlers.GameHandlers.PlayerHandlers.PlayableEntity.Instance.UserID : null;
        }

        public static User MyUser { get; } = new User();
    }

    /// <summary>
    /// The traps the roles lay (by id).
    /// </summary>
    public static class ToolUtils
    {
        public class Trap
        {
            public string OwnerName;
            public string Id;
            public object Target;
            public Vector3 Position;
            public string Sprite;
        }

        public static readonly List<Trap> Traps = new List<Trap>();

        /// <summary>Lays the trap at the next frame.</summary>
        public static System.Collections.IEnumerator AddTrap(object ownerName, string id, object target, Vector3 position, string sprite)
        {
            yield return null;
            Traps.Add(new Trap { OwnerName = ownerName?.ToString(), Id = id, Target = target, Position = position, Sprite = sprite });
        }
    }
}
