/*
 * Routes each received Hoot and Seek event to a handler by its enum value; each handler unpacks
 * the untyped payload array by position and calls the matching method on the master manager. A
 * value with no case is ignored, and the pickpocket event carries no payload and calls the
 * master's sound directly. Payload elements must arrive in the order and types the handlers read:
 * booleans, vectors and the spotter response are unboxed with casts, which need the exact boxed
 * type, while numbers go through Convert so any numeric type in range works.
 */
using Managers.GameManagers;

public class HootAndSeekEvents : GameModeEvents<HootAndSeekManager, EHootAndSeekEvent> {
  /// <summary>
  /// Passes the manager to the base class; the handlers reach it as master.
  /// </summary>
  public HootAndSeekEvents(HootAndSeekManager _master) : base(_master) { }

  public override void OnGameModeEventReceive(EHootAndSeekEvent _ev, object[] _eventData)
  {
      switch (_ev) {
        case EHootAndSeekEvent.SETUP_PLAYERS: HNSEvent_SetupPlayers(_eventData); break;
        case EHootAndSeekEvent.RESET_PLAYERS: HNSEvent_ResetPlayers(_eventData); break;
        case EHootAndSeekEvent.RESPAWN_PLAYER_TIMER_START: HNSEvent_RespawnPlayerTimerStart(_eventData); break;
        case EHootAndSeekEvent.RESPAWN_PLAYER: HNSEvent_RespawnPlayer(_eventData); break;
        case EHootAndSeekEvent.RESPAWN_PLAYER_TIMER_STOP: HNSEvent_RespawnPlayerTimerStop(_eventData); break;
        case EHootAndSeekEvent.CROSSHAIR_TOGGLE: HNSEvent_CrosshairToggle(_eventData); break;
        case EHootAndSeekEvent.CROSSHAIR_MOVE: HNSEvent_CrosshairMove(_eventData); break;
        case EHootAndSeekEvent.SENSOR_FEEDBACK: HNSEvent_SensorFeedback(_eventData); break;
        case EHootAndSeekEvent.OWL_RESET_ABILITIES: HNSEvent_ResetOwlAbilities(); break;
        case EHootAndSeekEvent.OWL_PICKPOCKET: master.PlayPickPocketSound(); break;
        case EHootAndSeekEvent.SPOTTER_ABILITY: HNSEvent_HandleSpotterAbilites(_eventData); break;
      }
  }

  /// <summary>
  /// The false flag marks a first setup; the reset handler passes true for the same payload.
  /// </summary>
  [System.Reflection.Obfuscation(Exclude = false)]
  [Beebyte.Obfuscator.ReplaceLiteralsWithName]
  private void HNSEvent_SetupPlayers(object[] _eventData)
  {
      // The payload: the players' cosmetic setup for the hunt.
      master.SetupPlayers((CosmeticSetupDataArray)_eventData[0], false);
  }

  [System.Reflection.Obfuscation(Exclude = false)]
  [Beebyte.Obfuscator.ReplaceLiteralsWithName]
  private void HNSEvent_ResetPlayers(object[] _eventData)
  {
      // The payload: the players' cosmetic setup to roll back to.
      master.SetupPlayers((CosmeticSetupDataArray)_eventData[0], true);
  }

  /// <summary>
  /// Does nothing when there is no game manager or no entity has that id.
  /// </summary>
  [System.Reflection.Obfuscation(Exclude = false)]
  [Beebyte.Obfuscator.ReplaceLiteralsWithName]
  private void HNSEvent_RespawnPlayer(object[] _eventData)
  {
      // The payload: the user id of the player who comes back.
      if (Managers.GameManagers.GameManager.Instance != null && Managers.GameManagers.GameManager.Instance.GetPlayerEntity((string)_eventData[0]) is { } player)
        Managers.GameManagers.GameManager.Instance.OnPlayerRespawnEvent(player);
  }

  [System.Reflection.Obfuscation(Exclude = false)]
  [Beebyte.Obfuscator.ReplaceLiteralsWithName]
  private void HNSEvent_RespawnPlayerTimerStart(object[] _eventData) {
  }

  [System.Reflection.Obfuscation(Exclude = false)]
  [Beebyte.Obfuscator.ReplaceLiteralsWithName]
  private void HNSEvent_RespawnPlayerTimerStop(object[] _eventData) {
  }

  /// <summary>
  /// Convert.ToByte accepts any boxed number but throws outside 0 to 255; the visibility flag picks
  /// ShowCrosshair or HideCrosshair, both given the same position.
  /// </summary>
  [System.Reflection.Obfuscation(Exclude = false)]
  [Beebyte.Obfuscator.ReplaceLiteralsWithName]
  private void HNSEvent_CrosshairToggle(object[] _eventData)
  {
      // The payload: the crosshair, whether it shows, where.
      byte id = System.Convert.ToByte(_eventData[0]);
      var position = (UnityEngine.Vector2)_eventData[2];
      if ((bool)_eventData[1]) master.ShowCrosshair(id, position);
      else master.HideCrosshair(id, position);
  }

  /// <summary>
  /// A two-element payload is valid: the jump flag then defaults to false.
  /// </summary>
  [System.Reflection.Obfuscation(Exclude = false)]
  [Beebyte.Obfuscator.ReplaceLiteralsWithName]
  private void HNSEvent_CrosshairMove(object[] _eventData)
  {
      // The payload: the crosshair, its new place, whether it jumps there.
      master.MoveCrosshair(System.Convert.ToByte(_eventData[0]), (UnityEngine.Vector2)_eventData[1], _eventData.Length > 2 && (bool)_eventData[2]);
  }

  /// <summary>
  /// Likewise, a one-element payload leaves the stop flag false.
  /// </summary>
  [System.Reflection.Obfuscation(Exclude = false)]
  [Beebyte.Obfuscator.ReplaceLiteralsWithName]
  private void HNSEvent_SensorFeedback(object[] _eventData)
  {
      // The payload: the sensor's reading, whether a playing sound stops.
      master.PlaySensorSound(System.Convert.ToSingle(_eventData[0]), _eventData.Length > 1 && (bool)_eventData[1]);
  }

  [System.Reflection.Obfuscation(Exclude = false)]
  [Beebyte.Obfuscator.ReplaceLiteralsWithName]
  private void HNSEvent_ResetOwlAbilities() {
  }

  /// <summary>
  /// Elements 1 and 3 pass through Convert.ToSingle, so an int or double radius or duration is
  /// accepted.
  /// </summary>
  [System.Reflection.Obfuscation(Exclude = false)]
  [Beebyte.Obfuscator.ReplaceLiteralsWithName]
  public void HNSEvent_HandleSpotterAbilites(object[] _eventData)
  {
      // The payload: the circle, its radius, its place, how long it shows, the spotter's response.
      master.ShowMiniMapCircle(System.Convert.ToByte(_eventData[0]), System.Convert.ToSingle(_eventData[1]), (UnityEngine.Vector2)_eventData[2],
        System.Convert.ToSingle(_eventData[3]), (HNSSpotterAbilityResponse)_eventData[4]);
  }
}
