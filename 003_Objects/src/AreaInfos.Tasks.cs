using System.Collections.Generic;

public partial class AreaInfos
{
    /// <summary>The area's place in the list of areas.</summary>
    public int areaIndex;

    /// <summary>The tasks played in the area.</summary>
    public List<AreaTaskInfos> tasksInfos = new List<AreaTaskInfos>();

    public AreaInfos()
    {
    }
}
