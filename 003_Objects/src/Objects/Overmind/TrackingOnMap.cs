/*
 * Keeps the data for marking tracked entities on a map: a MapManager, a dot prefab, a minimap
 * panel transform, a list of Target entries, and two lists of Dot entries, trackedUIMapDots and
 * trackedUIMiniMapDots. Public methods take entities to track, either one at a time or as an
 * EntityDataArray, and each call gives a duration, a colour, a duration flag and a tracker type.
 * Other public methods take ids, an EntityDataArray or a tracker type to remove entries by.
 * Private helpers deal with the minimap dots and turn a Vector3 position into a Vector2. An
 * iterator method keeps its progress in a nested enumerator class, beside a Unity Coroutine handle
 * and a bool.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;
using UnityEngine.UI;
using UnityEngine;
namespace Objects.Overmind
{
    [global::Cpp2ILInjected.Token(Token = "0x2001603")]
    public class TrackingOnMap
    {
        [global::Cpp2ILInjected.Token(Token = "0x4006AF7")]
        [global::Cpp2ILInjected.FieldOffset(Offset = "0x10")]
        private MapManager master;
        [global::Cpp2ILInjected.Token(Token = "0x4006AF8")]
        [global::Cpp2ILInjected.FieldOffset(Offset = "0x18")]
        private global::UnityEngine.GameObject trackingDotPrefab;
        [global::Cpp2ILInjected.Token(Token = "0x4006AF9")]
        [global::Cpp2ILInjected.FieldOffset(Offset = "0x20")]
        private global::UnityEngine.Transform miniMapPanel;
        /// <summary>
        /// Dot is a struct, so an element read from this list is a copy. Changing its gameObject or
        /// visual has no effect on the list until the changed copy is written back through the
        /// indexer.
        /// </summary>
        [global::Cpp2ILInjected.Token(Token = "0x4006AFA")]
        [global::Cpp2ILInjected.FieldOffset(Offset = "0x28")]
        private global::System.Collections.Generic.List<TrackingOnMap.Dot> trackedUIMapDots;
        /// <summary>
        /// Uses the same Dot element type as trackedUIMapDots but is a separate list, so a dot in
        /// one list is not seen by code that walks the other.
        /// </summary>
        [global::Cpp2ILInjected.Token(Token = "0x4006AFB")]
        [global::Cpp2ILInjected.FieldOffset(Offset = "0x30")]
        private global::System.Collections.Generic.List<TrackingOnMap.Dot> trackedUIMiniMapDots;
        /// <summary>
        /// A UnityEngine.Coroutine handle. Unity returns one when an IEnumerator is started as a
        /// coroutine, and StopCoroutine takes it to end that run.
        /// </summary>
        [global::Cpp2ILInjected.Token(Token = "0x4006AFC")]
        [global::Cpp2ILInjected.FieldOffset(Offset = "0x38")]
        private global::UnityEngine.Coroutine trackingCoroutine;
        /// <summary>
        /// Target is a struct as well, so editing an element read from this list, for example its
        /// startedTime or isValid, only changes the copy until it is stored back by index.
        /// </summary>
        [global::Cpp2ILInjected.Token(Token = "0x4006AFD")]
        [global::Cpp2ILInjected.FieldOffset(Offset = "0x40")]
        private global::System.Collections.Generic.List<TrackingOnMap.Target> trackingTargets;
        [global::Cpp2ILInjected.Token(Token = "0x4006AFE")]
        [global::Cpp2ILInjected.FieldOffset(Offset = "0x48")]
        private bool updatingTrackedTargets;
        /// <summary>
        /// One tracked entity together with its display settings. The fields entity, duration,
        /// color, hasDuration and trackerType match the parameters of TrackPlayerOnMap in order;
        /// startedTime and isValid have no matching parameter.
        /// </summary>
        [global::Cpp2ILInjected.Token(Token = "0x2001604")]
        private struct Target
        {
            [global::Cpp2ILInjected.Token(Token = "0x4006AFF")]
            [global::Cpp2ILInjected.FieldOffset(Offset = "0x0")]
            public EntityData entity;
            [global::Cpp2ILInjected.Token(Token = "0x4006B00")]
            [global::Cpp2ILInjected.FieldOffset(Offset = "0x10")]
            public float duration;
            [global::Cpp2ILInjected.Token(Token = "0x4006B01")]
            [global::Cpp2ILInjected.FieldOffset(Offset = "0x14")]
            public global::UnityEngine.Color color;
            [global::Cpp2ILInjected.Token(Token = "0x4006B02")]
            [global::Cpp2ILInjected.FieldOffset(Offset = "0x24")]
            public float startedTime;
            [global::Cpp2ILInjected.Token(Token = "0x4006B03")]
            [global::Cpp2ILInjected.FieldOffset(Offset = "0x28")]
            public bool hasDuration;
            [global::Cpp2ILInjected.Token(Token = "0x4006B04")]
            [global::Cpp2ILInjected.FieldOffset(Offset = "0x29")]
            public bool isValid;
            [global::Cpp2ILInjected.Token(Token = "0x4006B05")]
            [global::Cpp2ILInjected.FieldOffset(Offset = "0x2A")]
            public ETrackerType trackerType;
            [global::Cpp2ILInjected.Token(Token = "0x6008150")]
            [global::Cpp2ILInjected.Address(RVA = "0xBF81C0", Offset = "0xBF6DC0", Length = "0x61")]
            public Target(EntityData _entity, float _duration, global::UnityEngine.Color _color, bool _hasDuration, ETrackerType _trackerType)
            {
                ref TrackingOnMap.Target d = ref this;
                EntityData a;
                a = default(EntityData);
                d.entity = a;
                duration = 0f;
                ref TrackingOnMap.Target e = ref this;
                global::UnityEngine.Color b;
                b = default(global::UnityEngine.Color);
                e.color = b;
                startedTime = 0f;
                hasDuration = false;
                isValid = false;
                ref TrackingOnMap.Target f = ref this;
                ETrackerType c;
                c = default(ETrackerType);
                f.trackerType = c;
            }
        }
        /// <summary>
        /// Holds a dot's GameObject together with its UnityEngine.UI.Image, so a single list entry
        /// reaches both the object and its image.
        /// </summary>
        [global::Cpp2ILInjected.Token(Token = "0x2001605")]
        private struct Dot
        {
            [global::Cpp2ILInjected.Token(Token = "0x4006B06")]
            [global::Cpp2ILInjected.FieldOffset(Offset = "0x0")]
            public global::UnityEngine.GameObject gameObject;
            [global::Cpp2ILInjected.Token(Token = "0x4006B07")]
            [global::Cpp2ILInjected.FieldOffset(Offset = "0x8")]
            public global::UnityEngine.UI.Image visual;
            [global::Cpp2ILInjected.Token(Token = "0x6008151")]
            [global::Cpp2ILInjected.Address(RVA = "0x667D20", Offset = "0x666920", Length = "0x32")]
            public Dot(global::UnityEngine.GameObject _instance, global::UnityEngine.UI.Image _visual)
            {
                gameObject = null;
                visual = null;
            }
        }
        /// <summary>
        /// Its three parameters have the same types, and the same order, as the fields master,
        /// trackingDotPrefab and miniMapPanel.
        /// </summary>
        [global::Cpp2ILInjected.Token(Token = "0x6008143")]
        [global::Cpp2ILInjected.Address(RVA = "0xBF9F00", Offset = "0xBF8B00", Length = "0x125")]
        public TrackingOnMap(MapManager _master, global::UnityEngine.GameObject _trackingDotPrefab, global::UnityEngine.Transform _miniMapPanel)
        {
        }
        /// <summary>
        /// Each call takes only one duration, colour, flag and tracker type, so every entity passed
        /// in the same EntityDataArray shares those settings.
        /// </summary>
        [global::Cpp2ILInjected.Token(Token = "0x6008144")]
        [global::Cpp2ILInjected.Address(RVA = "0xBF9A80", Offset = "0xBF8680", Length = "0x47D")]
        public void TrackPlayersOnMap(EntityDataArray _data, float _duration, global::UnityEngine.Color _color, bool _hasDuration, ETrackerType _trackerType)
        {
        }
        /// <summary>
        /// Its parameters line up with the Target constructor's, with the entity first and the
        /// tracker type last.
        /// </summary>
        [global::Cpp2ILInjected.Token(Token = "0x6008145")]
        [global::Cpp2ILInjected.Address(RVA = "0xBF96D0", Offset = "0xBF82D0", Length = "0x3AC")]
        public void TrackPlayerOnMap(EntityData entity, float _duration, global::UnityEngine.Color _color, bool _hasDuration, ETrackerType _trackerType)
        {
        }
        /// <summary>
        /// The enumerator that the IteratorStateMachine attribute on C_TrackTargetsOnMap points to.
        /// state records how far the iteration has gone, current holds the last yielded value, and
        /// owner is the TrackingOnMap instance it belongs to.
        /// </summary>
        [global::Cpp2ILInjected.Token(Token = "0x2001606")]
        private sealed class TrackTargetsOnMapIterator : global::System.Collections.Generic.IEnumerator<object>, global::System.Collections.IEnumerator, global::System.IDisposable
        {
            [global::Cpp2ILInjected.Token(Token = "0x4006B08")]
            [global::Cpp2ILInjected.FieldOffset(Offset = "0x10")]
            private int state;
            [global::Cpp2ILInjected.Token(Token = "0x4006B09")]
            [global::Cpp2ILInjected.FieldOffset(Offset = "0x18")]
            private object current;
            [global::Cpp2ILInjected.Token(Token = "0x4006B0A")]
            [global::Cpp2ILInjected.FieldOffset(Offset = "0x20")]
            public TrackingOnMap owner;
            [global::Cpp2ILInjected.Token(Token = "0x17001192")]
            global::System.Object global::System.Collections.IEnumerator.Current
            {
                [global::Cpp2ILInjected.Token(Token = "0x6008157")]
                [global::Cpp2ILInjected.Address(RVA = "0x5457A0", Offset = "0x5443A0", Length = "0x5")]
                [DebuggerHidden]
                get
                {
                    return null;
                }
            }
            [global::Cpp2ILInjected.Token(Token = "0x6008152")]
            [global::Cpp2ILInjected.Address(RVA = "0x562990", Offset = "0x561590", Length = "0x24")]
            [DebuggerHidden]
            public TrackTargetsOnMapIterator(int initialState)
            {
            }
            [global::Cpp2ILInjected.Token(Token = "0x6008153")]
            [global::Cpp2ILInjected.Address(RVA = "0x53AB80", Offset = "0x539780", Length = "0x3")]
            [DebuggerHidden]
            void global::System.IDisposable.Dispose()
            {
            }
            [global::Cpp2ILInjected.Token(Token = "0x6008154")]
            [global::Cpp2ILInjected.Address(RVA = "0xBFA440", Offset = "0xBF9040", Length = "0x304")]
            bool global::System.Collections.IEnumerator.MoveNext()
            {
                return false;
            }
            [global::Cpp2ILInjected.Token(Token = "0x6008156")]
            [global::Cpp2ILInjected.Address(RVA = "0xBFA750", Offset = "0xBF9350", Length = "0x3E")]
            [DebuggerHidden]
            void global::System.Collections.IEnumerator.Reset()
            {
            }
            [global::Cpp2ILInjected.Token(Token = "0x17001191")]
            global::System.Object global::System.Collections.Generic.IEnumerator<System.Object>.Current
            {
                [global::Cpp2ILInjected.Token(Token = "0x6008155")]
                [global::Cpp2ILInjected.Address(RVA = "0x5457A0", Offset = "0x5443A0", Length = "0x5")]
                [DebuggerHidden]
                get
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// Private. Its attribute ties it to TrackTargetsOnMapIterator, which keeps its progress
        /// between steps.
        /// </summary>
        [global::Cpp2ILInjected.Token(Token = "0x6008146")]
        [global::Cpp2ILInjected.Address(RVA = "0xBF8230", Offset = "0xBF6E30", Length = "0x67")]
        [IteratorStateMachine(typeof(TrackingOnMap.TrackTargetsOnMapIterator))]
        private global::System.Collections.IEnumerator C_TrackTargetsOnMap()
        {
            return null;
        }
        /// <summary>
        /// Together with the two overloads below and RemoveTrackedEntity, this selects entries by
        /// an array of id strings, by an EntityDataArray, by an ETrackerType value, or by a single
        /// id string.
        /// </summary>
        [global::Cpp2ILInjected.Token(Token = "0x6008147")]
        [global::Cpp2ILInjected.Address(RVA = "0xBF9310", Offset = "0xBF7F10", Length = "0xF0")]
        public void RemoveTrackedEntities(string[] entityIds)
        {
        }
        [global::Cpp2ILInjected.Token(Token = "0x6008148")]
        [global::Cpp2ILInjected.Address(RVA = "0xBF9410", Offset = "0xBF8010", Length = "0x123")]
        public void RemoveTrackedEntities(EntityDataArray _data)
        {
        }
        [global::Cpp2ILInjected.Token(Token = "0x6008149")]
        [global::Cpp2ILInjected.Address(RVA = "0xBF9540", Offset = "0xBF8140", Length = "0xB5")]
        public void RemoveTrackedEntities(ETrackerType trackerType)
        {
        }
        [global::Cpp2ILInjected.Token(Token = "0x600814A")]
        [global::Cpp2ILInjected.Address(RVA = "0xBF9600", Offset = "0xBF8200", Length = "0xC3")]
        public void RemoveTrackedEntity(string entityId)
        {
        }
        [global::Cpp2ILInjected.Token(Token = "0x600814B")]
        [global::Cpp2ILInjected.Address(RVA = "0xBF82A0", Offset = "0xBF6EA0", Length = "0x258")]
        public void Clean()
        {
        }
        [global::Cpp2ILInjected.Token(Token = "0x600814C")]
        [global::Cpp2ILInjected.Address(RVA = "0xBF86F0", Offset = "0xBF72F0", Length = "0x45A")]
        private void RectifyMinimapDots()
        {
        }
        [global::Cpp2ILInjected.Token(Token = "0x600814D")]
        [global::Cpp2ILInjected.Address(RVA = "0xBF8B50", Offset = "0xBF7750", Length = "0x7BA")]
        private void RefreshMiniMapDots()
        {
        }
        [global::Cpp2ILInjected.Token(Token = "0x600814E")]
        [global::Cpp2ILInjected.Address(RVA = "0xBF8500", Offset = "0xBF7100", Length = "0x1A7")]
        private void DisableMiniMapDots()
        {
        }
        /// <summary>
        /// The position is passed with in, that is by read-only reference, so the method cannot
        /// change the caller's Vector3.
        /// </summary>
        [global::Cpp2ILInjected.Token(Token = "0x600814F")]
        [global::Cpp2ILInjected.Address(RVA = "0xBF86B0", Offset = "0xBF72B0", Length = "0x3B")]
        private global::UnityEngine.Vector2 GetMiniMapPos(in global::UnityEngine.Vector3 _position)
        {
            return default(global::UnityEngine.Vector2);
        }
    }
}
