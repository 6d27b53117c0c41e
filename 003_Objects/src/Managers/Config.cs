using System.Collections.Generic;
using UnityEngine;

namespace Managers
{
    /// <summary>
    /// The game's configuration data.
    /// </summary>
    public static class Config
    {
        /// <summary>A colour as the configuration stores it.</summary>
        public struct ConfigColor
        {
            public float r, g, b;

            public ConfigColor(float r, float g, float b)
            {
                this.r = r;
                this.g = g;
                this.b = b;
            }

            public Color ToUnityColor() => new Color(r, g, b);
        }

        /// <summary>The colour a role flashes with.</summary>
        public class RoleColor
        {
            public RoleColor(string roleType, float r, float g, float b)
            {
                RoleType = roleType;
                Color = new ConfigColor(r, g, b);
            }

            public string RoleType;
            public ConfigColor Color;
        }

        /// <summary>A light emitted by a kind of body: its radius and colour.</summary>
        public class Light
        {
            public Light(string lightType, float radialLight, float r, float g, float b)
            {
                LightType = lightType;
                RadialLight = radialLight;
                Color = new ConfigColor(r, g, b);
            }

            public string LightType;
            public float RadialLight;
            public ConfigColor Color;
        }

        /// <summary>The currencies' configuration: the role colours and the lights emitted.</summary>
        public class CurrenciesConfiguration
        {
            public List<RoleColor> RoleColors;
            public List<Light> EmittedLights;
        }
    }

    /// <summary>
    /// Holds the game's configuration.
    /// </summary>
    public class ConfigurationContainer
    {
        public static ConfigurationContainer instance { get; } = new ConfigurationContainer();

        private readonly Config.CurrenciesConfiguration currencies = new Config.CurrenciesConfiguration();

        public Config.CurrenciesConfiguration GetCurrencies() => currencies;
    }
}
