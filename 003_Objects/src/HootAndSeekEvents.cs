using Managers.GameManagers;

/// <summary>
/// Receives hide-and-seek events for HootAndSeekManager, keyed by EHootAndSeekEvent; each payload
/// arrives as an untyped object array.
/// </summary>
public class HootAndSeekEvents : GameModeEvents<HootAndSeekManager, EHootAndSeekEvent> {
  public HootAndSeekEvents(HootAndSeekManager _master) : base(_master) { }

  /// <summary>
  /// Any dispatch added here must check the length and element types of _eventData, since nothing
  /// in the signature enforces them.
  /// </summary>
  public override void OnGameModeEventReceive(EHootAndSeekEvent _ev, object[] _eventData) {
  }

  /// <summary>
  /// Each handler carries the same pair of attributes, so a new handler should copy both to match
  /// its siblings.
  /// </summary>
  [System.Reflection.Obfuscation(Exclude = false)]
  [Beebyte.Obfuscator.ReplaceLiteralsWithName]
  private void HNSEvent_SetupPlayers(object[] _eventData) {
  }

  [System.Reflection.Obfuscation(Exclude = false)]
  [Beebyte.Obfuscator.ReplaceLiteralsWithName]
  private void HNSEvent_ResetPlayers(object[] _eventData) {
  }

  [System.Reflection.Obfuscation(Exclude = false)]
  [Beebyte.Obfuscator.ReplaceLiteralsWithName]
  private void HNSEvent_RespawnPlayer(object[] _eventData) {
  }

  [System.Reflection.Obfuscation(Exclude = false)]
  [Beebyte.Obfuscator.ReplaceLiteralsWithName]
  private void HNSEvent_RespawnPlayerTimerStart(object[] _eventData) {
  }

  [System.Reflection.Obfuscation(Exclude = false)]
  [Beebyte.Obfuscator.ReplaceLiteralsWithName]
  private void HNSEvent_RespawnPlayerTimerStop(object[] _eventData) {
  }

  [System.Reflection.Obfuscation(Exclude = false)]
  [Beebyte.Obfuscator.ReplaceLiteralsWithName]
  private void HNSEvent_CrosshairToggle(object[] _eventData) {
  }

  [System.Reflection.Obfuscation(Exclude = false)]
  [Beebyte.Obfuscator.ReplaceLiteralsWithName]
  private void HNSEvent_CrosshairMove(object[] _eventData) {
  }

  [System.Reflection.Obfuscation(Exclude = false)]
  [Beebyte.Obfuscator.ReplaceLiteralsWithName]
  private void HNSEvent_SensorFeedback(object[] _eventData) {
  }

  /// <summary>
  /// This handler alone takes no payload, so it cannot share a call shape with the object-array
  /// handlers.
  /// </summary>
  [System.Reflection.Obfuscation(Exclude = false)]
  [Beebyte.Obfuscator.ReplaceLiteralsWithName]
  private void HNSEvent_ResetOwlAbilities() {
  }

  /// <summary>
  /// Public, unlike the other handlers, so code outside this class can call it directly.
  /// </summary>
  [System.Reflection.Obfuscation(Exclude = false)]
  [Beebyte.Obfuscator.ReplaceLiteralsWithName]
  public void HNSEvent_HandleSpotterAbilites(object[] _eventData) {
  }
}
