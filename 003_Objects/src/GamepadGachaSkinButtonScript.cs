/// <summary>The gamepad cursor's highlight on a gacha skin button.</summary>
public class GamepadGachaSkinButtonScript : GamepadButtonScript { }
