using UnityEngine;

namespace ZalbeDor.Torque
{
    /// <summary>Small maths the map's visuals share.</summary>
    public static class Useful
    {
        public static class MathOperations
        {
            /// <summary>How much alpha a fade between the colours changes per second, for a tile of the size given.</summary>
            public static float ColorAlphaPerSecond(Color from, Color to, float tileSize) => Mathf.Abs(to.a - from.a) * tileSize;

            /// <summary>Whether the colours match, channel by channel, within a hundredth.</summary>
            public static bool SameColour(Color a, Color b) =>
                Mathf.Abs(a.r - b.r) < 0.01f && Mathf.Abs(a.g - b.g) < 0.01f && Mathf.Abs(a.b - b.b) < 0.01f && Mathf.Abs(a.a - b.a) < 0.01f;
        }
    }
}
