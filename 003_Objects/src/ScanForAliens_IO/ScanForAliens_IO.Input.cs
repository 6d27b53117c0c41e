using System.Linq;
using UnityEngine;

namespace ScanForAliens_IO
{
    public partial class ScanForAliens_IO
    {
        private static bool IsKeyPressed(KeyCode _key) => Input.GetKey(_key);
    }

    public partial class ScanForAliens_IO_PlanetsSystem
    {
        /// <summary>One of the system's planets, picked at random (none when it holds none).</summary>
        public Planet GetRandomPlanet()
        {
            Planet[] _planets = GetComponentsInChildren<Planet>(true);
            return _planets.Length > 0 ? _planets[Random.Range(0, _planets.Length)] : null;
        }
    }

    /// <summary>The mouse-and-keyboard movement axes.</summary>
    public static class Input_Back
    {
        public static float MovementInputHorizontal() => Input.GetAxis("Horizontal");

        public static float MovementInputVertical() => Input.GetAxis("Vertical");
    }
}
