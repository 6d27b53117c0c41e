using Newtonsoft.Json;

/// <summary>Whether chat messages are translated live for the room.</summary>
public class LiveTranslations
{
    public static LiveTranslations Instance { get; } = new LiveTranslations();

    public bool LiveTranslationsEnabled;

    /// <summary>The setting as it is sent to the room's chat.</summary>
    public string Serialize() => JsonConvert.SerializeObject(new { LiveTranslationsEnabled });
}
