/// <summary>The gamepad cursor's highlight on an email button.</summary>
public class GamepadEmailButtonScript : GamepadButtonScript { }
