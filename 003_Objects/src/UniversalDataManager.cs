using System.Collections.Generic;

/// <summary>The keys of the data the game caches.</summary>
public enum UniversalDataKeys
{
    DayNightMapFeatureTimeData
}

/// <summary>What is known of a cached value (who wrote it).</summary>
public class Metadata
{
    public string author;
}

/// <summary>The day and night cycle's time, as cached.</summary>
public class DayNightCachedData
{
    public int ElapsedTime;
}

/// <summary>Data the game caches under keys, with its metadata.</summary>
public class UniversalDataManager
{
    public static UniversalDataManager Instance { get; } = new UniversalDataManager();

    private readonly Dictionary<UniversalDataKeys, object> data = new Dictionary<UniversalDataKeys, object>();
    private readonly Dictionary<UniversalDataKeys, object> metadata = new Dictionary<UniversalDataKeys, object>();

    public bool HasCachedData(UniversalDataKeys key) => data.ContainsKey(key);

    /// <summary>Caches the value unless one is cached under the key.</summary>
    public bool TryAddDataNoOverride<T>(UniversalDataKeys key, T value) => data.TryAdd(key, value);

    /// <summary>Replaces the cached value, and its metadata, when one of the type is cached under the key.</summary>
    public bool TryUpdateData<T, TMeta>(TMeta meta, UniversalDataKeys key, T value)
    {
        if (!data.TryGetValue(key, out object cached) || cached is not T)
            return false;
        data[key] = value;
        metadata[key] = meta;
        return true;
    }

    public bool TryGetData<T>(UniversalDataKeys key, out T value)
    {
        bool found = data.TryGetValue(key, out object cached) && cached is T;
        value = found ? (T)cached : default;
        return found;
    }
}
