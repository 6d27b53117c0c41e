using System;
using System.Collections.Generic;

/// <summary>
/// A task played in an area, and its micro stops.
/// </summary>
[Serializable]
public class AreaTaskInfos
{
    public string taskId;
    public string areaId;
    public List<MicroStopInfos> microStops = new List<MicroStopInfos>();
}

/// <summary>
/// A short stop on the way of a task: where it is and how long it lasts.
/// </summary>
[Serializable]
public class MicroStopInfos
{
    public string stopId;
    public float duration;
}
