/// <summary>The gamepad cursor's highlight on a recruit button.</summary>
public class GamepadRecruitButtonScript : GamepadButtonScript { }
