// Stand-in for the Unity engine's Light component: its colour, intensity and range as plain state; nothing is lit.
namespace UnityEngine
{
    public enum LightType
    {
        Spot,
        Directional,
        Point,
        Area
    }

    public class Light : Behaviour
    {
        public LightType type = LightType.Point;
        public Color color = Color.white;
        public float intensity = 1f;
        public float range = 10f;
    }
}
