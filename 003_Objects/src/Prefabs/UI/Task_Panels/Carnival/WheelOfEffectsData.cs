namespace Prefabs.UI.Task_Panels.Carnival
{
    /// <summary>A spin of the wheel of effects: the request sent, and the effect the server picked in the answer.</summary>
    public class WheelOfEffectsData
    {
        /// <summary>A new spin request.</summary>
        public static WheelOfEffectsData Data => new WheelOfEffectsData();

        public EWheelEffects Wheel_Effect;
    }
}
