using System;
using System.Collections.Generic;

namespace Objects;

/// <summary>
/// A JSON object as names and values.
/// </summary>
[Serializable]
public class MiniJSONObject : Dictionary<string, object>
{
}
