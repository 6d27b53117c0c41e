/*
 * Handles the mall's network events. OnMapEventReceive drops the leading slot of the payload and
 * routes each EMallEvent to one handler, which reads its values by fixed position. Two handlers
 * move players through RespawnPlayers from a list of positions, one of them also placing the local
 * killer or killed player at a given pose. The others store a new mall package and update the
 * stores, run the claw machine with a given result, and clear a lost-and-found item.
 */
using Assets.Scripts.Managers.ConnectionManagers;
using Assets.Scripts.Objects;
using Beebyte.Obfuscator;
using Handlers.GameHandlers.PlayerHandlers;
using Photon.Realtime;
using System.Reflection;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Managers.GameManagers
{
    public partial class MallEvents : MapEvents<MallManager, EMallEvent>
    { 
        // ------------------------------------------------------------------------------
        protected override void OnMapEventReceive(EMallEvent _event, object[] _eventData)
        {
            // The mall's handlers read their payload from slot 0: the event's own slot is dropped.
            _eventData = _eventData[1..];
            // Events with no case are ignored. The slice above needs at least one element: on an
            // empty array the range throws ArgumentOutOfRangeException.
            switch (_event)
            {
                case EMallEvent.NEW_LOCATION: NewLocation(_eventData); break;
                case EMallEvent.PLAYER_LOCATIONS: PlayerLocations(_eventData); break;

                case EMallEvent.REFRESH_MALL_PACKAGE: RefreshMallPackage(_eventData); break;
                case EMallEvent.PLAY_GACHA: PlayGacha(_eventData); break;
                case EMallEvent.PICK_UP_LOST_AND_FOUND_ITEM: PickupLostAndFoundItem(_eventData); break;
            }
        }
        [Obfuscation(Exclude = false)]
        [ReplaceLiteralsWithName]
        private void NewLocation(object[] _eventData)
        {
            // Align ALL players to NEW location.
            Vector3[] _locations = (Vector3[])_eventData[0];

            // Layout after the slice: 0 positions, 1 and 2 killed pose, 3 and 4 killer pose, 5
            // killed ID, 6 killer ID when present. Each cast must match the boxed type exactly.
            Vector3 _killedLocation = (Vector3)_eventData[1];
            Quaternion _killedRotation = (Quaternion)_eventData[2];

            Vector3 _killerLocation = (Vector3)_eventData[3];
            Quaternion _killerRotation = (Quaternion)_eventData[4];

            int _killedID = (int)_eventData[5];
            int _killerID = Const_NetworkID.INVALID;

            if (_eventData.Length > 6)
            {
                _killerID = (int)_eventData[6];
            }


            PlayerSpawnSettings[] _playerSettings = new PlayerSpawnSettings[_locations.Length];

            for (int i = 0; i < _playerSettings.Length; i++)
            {
                PlayerSpawnSettings _setting = new PlayerSpawnSettings();
                _setting.playerTransform.position = _locations[i];
                // The int overload of Random.Range excludes its maximum, so yaw is a whole number
                // of degrees from 0 to 359, rolled separately on each receiver.
                _setting.playerTransform.rotation = Quaternion.Euler(0, Random.Range(0, 360), 0);

                _setting.cameraTransform = _setting.playerTransform;
                _setting.cameraTransformOffset = Const_PlayableEntity.outsideCamPos;

                _playerSettings[i] = _setting;
            }

            for (int i = 0; i < _playerSettings.Length; i++)
            {
                // Neither check depends on i. A local killer puts every entry at the killer's
                // pose; otherwise a local killed player puts every entry at the killed pose;
                // anyone else keeps the listed positions. The killer check comes first, so it wins
                // when both IDs match.
                if (_killerID == PlayersManager.LocalPlayer.ID)
                {
                    _playerSettings[i].playerTransform.position = _killerLocation;
                    _playerSettings[i].playerTransform.rotation = _killerRotation;
                    // Camera position is the offset turned by the rotation, plus the location: for
                    // a 90° yaw, an offset of (0, 0, 1) becomes (1, 0, 0) before the location is
                    // added.
                    _playerSettings[i].cameraTransform.position = _killerRotation * Const_PlayableEntity.outsideCamPos + _killerLocation;
                    continue;
                }
                if (_killedID == PlayersManager.LocalPlayer.ID)
                {
                    _playerSettings[i].playerTransform.position = _killedLocation;
                    _playerSettings[i].playerTransform.rotation = _killedRotation;
                    _playerSettings[i].cameraTransform.position = _killedRotation * Const_PlayableEntity.outsideCamPos + _killedLocation;
                    continue;
                }
            }


            MapData mapData = MapManager.Instance.MapData;
            RespawnPlayers(mapData, _playerSettings);

            // Any payload with more than seven slots plays the emergency meeting sound; that
            // slot's value is never read.
            if (_eventData.Length > 7)
            {
                ESoundSFX sound = MapManager.Instance.GetEmergencyMeetingSound();
                AudioManager.PlayGlobalSound(sound, ESoundSource.Replace);
            }
        }
        [Obfuscation(Exclude = false)]
        [ReplaceLiteralsWithName]
        private void PlayerLocations(object[] _eventData)
        {
            // Align ALL players BACK to the SAME locations.
            Vector3[] _locations = (Vector3[])_eventData[0];

            // Same build as NewLocation with no kill override, so everyone returns to the listed
            // positions facing a freshly rolled yaw.
            PlayerSpawnSettings[] _playerSettings = new PlayerSpawnSettings[_locations.Length];

            for (int i = 0; i < _playerSettings.Length; i++)
            {
                PlayerSpawnSettings _setting = new PlayerSpawnSettings();
                _setting.playerTransform.position = _locations[i];
                _setting.playerTransform.rotation = Quaternion.Euler(0, Random.Range(0, 360), 0);

                _setting.cameraTransform = _setting.playerTransform;
                _setting.cameraTransformOffset = Const_PlayableEntity.outsideCamPos;

                _playerSettings[i] = _setting;
            }

            MapData mapData = MapManager.Instance.MapData;
            RespawnPlayers(mapData, _playerSettings);
        }

        [Obfuscation(Exclude = false)]
        [ReplaceLiteralsWithName]
        private void RefreshMallPackage(object[] _eventData)
        {
            // The package is stored before UpdateMallStores runs, so the update happens with the
            // new package already in place.
            Managers.ApplicationManager.Instance.MallPackage = (MallPackage)_eventData[0];

            MapManager.Instance.UpdateMallStores();
        }

        [Obfuscation(Exclude = false)]
        [ReplaceLiteralsWithName]
        private void PlayGacha(object[] _eventData)
        {
            bool _isFirstPlay = (bool)_eventData[0];
            // The first play starts the claw machine loop; any later play stops the loop and plays
            // the second jackpot sound.
            if (_isFirstPlay)
            {
                AudioManager.PlayGlobalSoundLoop(ESoundSFX.ClawMachine_01);
            }
            else
            {
                AudioManager.StopGlobalSoundLoop();
                AudioManager.PlayGlobalSound(ESoundSFX.ClawMachine_06_JackpotSecond);
            }

            // Unboxing needs the exact type, so slot 1 must hold a ushort: a boxed int would throw
            // InvalidCastException.
            ushort _gachaPlayerID = (ushort)_eventData[1];
            bool _isGachaLocalPlayer = _gachaPlayerID == PlayersManager.LocalPlayerID;

            GachaMachine _gachaMachine = GachaMachine.AllGacha[Const_Gacha.IndexClangerMachine];
            GachaMachine.GachaGrabbedResult _gachaGrabbedResult = (GachaMachine.GachaGrabbedResult)_eventData[2];
            // PlayEnum and the result setup both come before INTERNAL_API_Play_enum, so the play
            // starts with this event's result.
            _gachaMachine.PlayEnum = _gachaGrabbedResult.result;

            _gachaMachine.INTERNAL_API_SETUP_result(_gachaGrabbedResult.resources, _gachaGrabbedResult.activeIndex, _isGachaLocalPlayer);
            _gachaMachine.INTERNAL_API_Play_enum();
        }
        [Obfuscation(Exclude = false)]
        [ReplaceLiteralsWithName]
        private void PickupLostAndFoundItem(object[] _eventData)
        {
            int _spawnedItemID = (int)_eventData[0];
            EClothSlot _spawnedClothSlot = (EClothSlot)_eventData[1];
            ELostItemStates _lostItemState = (ELostItemStates)_eventData[2];

            // Only RECOGNIZED_Success counts as another player's redeem; that case alone plays the
            // sound and posts the message under the assistant channel's own name.
            bool _isAnotherPlayerRedeem = _lostItemState is ELostItemStates.RECOGNIZED_Success;

            if (_isAnotherPlayerRedeem)
            {
                AudioManager.PlayGlobalSound(ESoundSFX.LostItemRedeemedToScientist);
                MapManager.Instance.ChatChannelAssistant.SendMessage(MapManager.Instance.ChatChannelAssistant.Name, Const_LostAndFound.GetMessage_OtherPlayerRedeemLostItem());
            }

            // Whatever the state, EnableLostPlushies gets false for this item's ID and slot, and
            // MallManager is told the outcome.
            MallManager.EnableLostPlushies(false, _spawnedItemID, _spawnedClothSlot);
            MallManager.OnGetLostAndFoundItem(_isAnotherPlayerRedeem, _lostItemState);
        }
        // ------------------------------------------------------------------------------
    }
}
