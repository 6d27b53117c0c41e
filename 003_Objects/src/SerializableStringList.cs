using System;
using System.Collections.Generic;

/// <summary>
/// A list of strings JsonUtility can write (it writes no bare lists).
/// </summary>
[Serializable]
public class SerializableStringList
{
    public List<string> offers = new List<string>();
}
