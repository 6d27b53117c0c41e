using System.Collections.Generic;

/// <summary>The player's errands, one per task worked on.</summary>
public class ErrandsManager : Singleton<ErrandsManager>
{
    private readonly Dictionary<string, ErrandData> activeErrands = new();

    /// <summary>Same as Instance, as the callers write it.</summary>
    public new static ErrandsManager instance => Instance;

    /// <summary>The errands under way.</summary>
    public IReadOnlyCollection<ErrandData> ActiveErrands => activeErrands.Values;

    /// <summary>
    /// The task's errand under way; a task worked on for the first time starts its errand. False when
    /// the errand was only started now.
    /// </summary>
    public bool FindActiveErrand(string taskName, out ErrandData errandData)
    {
        if (activeErrands.TryGetValue(taskName ?? string.Empty, out errandData))
            return true;

        errandData = new ErrandData { taskName = taskName };
        activeErrands[taskName ?? string.Empty] = errandData;
        return false;
    }
}
