using System;
using System.Text;

/// <summary>Turns enum values into the keys their texts are stored under.</summary>
public static class EnumKeyToReadableKey
{
    /// <summary>
    /// The value's name as a key: words in upper case joined by underscores (GONENORTH stays
    /// GONENORTH, LightSwitch gives LIGHT_SWITCH).
    /// </summary>
    public static string GetNameAsKey(Enum value)
    {
        string name = value.ToString();
        var key = new StringBuilder(name.Length + 4);
        for (int i = 0; i < name.Length; i++)
        {
            char c = name[i];
            if (i > 0 && char.IsUpper(c) && char.IsLower(name[i - 1]))
                key.Append('_');
            key.Append(char.ToUpperInvariant(c));
        }
        return key.ToString();
    }
}
