using System;

/// <summary>
/// The addresses the game talks to and the environment it runs in: the services' base address
/// (the GGD_SERVICES_URL setting; none by default) and the environment (the GGD_ENV setting;
/// Production by default).
/// </summary>
public static class GameUrls
{
    /// <summary>The environments the game may run in.</summary>
    public enum Environment
    {
        Production,
        Staging,
        Development
    }

    /// <summary>The configuration's addresses.</summary>
    public class ConfigUrls
    {
        public string BaseUrl;
    }

    /// <summary>The game's addresses.</summary>
    public class Urls
    {
        public ConfigUrls Config;
    }

    /// <summary>The environment the game runs in.</summary>
    public static Environment Env =>
        Enum.TryParse(System.Environment.GetEnvironmentVariable("GGD_ENV"), true, out Environment env) ? env : Environment.Production;

    /// <summary>The game's addresses in its environment.</summary>
    public static Urls GetGameUrls() => new Urls
    {
        Config = new ConfigUrls { BaseUrl = System.Environment.GetEnvironmentVariable("GGD_SERVICES_URL") ?? string.Empty }
    };
}
