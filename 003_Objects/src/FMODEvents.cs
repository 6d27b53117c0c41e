using FMODUnity;

/// <summary>The FMOD events the game plays, by name (their paths).</summary>
public class FMODEvents : Singleton<FMODEvents>
{
    public EventReference hnsSniperShot = EventReference.Find("hns_sniper_shot");
    public EventReference hnsSensorActivated = EventReference.Find("hns_sensor_activated");
    public EventReference hnsPickPocketed = EventReference.Find("hns_pick_pocketed");
}

/// <summary>A parameter an FMOD event is played with: which one, its value, and whether the value is kept within 0-1.</summary>
public class FMODPar
{
    public readonly ESoundParameter Parameter;
    private readonly float value;
    public readonly bool ShouldBeClamped;

    public FMODPar(ESoundParameter parameter, float value, bool shouldBeClamped)
    {
        Parameter = parameter;
        this.value = value;
        ShouldBeClamped = shouldBeClamped;
    }

    public float Value => ShouldBeClamped ? UnityEngine.Mathf.Clamp01(value) : value;
}
