using UnityEngine;

/// <summary>
/// A device on the map where a task is played; SessionGUID is the task's id, and spawningPoint where a player
/// using it stands.
/// </summary>
public abstract class TaskDevice : MonoBehaviour
{
    public string SessionGUID;
    public Transform spawningPoint;
}

/// <summary>The archiving task's device.</summary>
public class ArchivingDevice : TaskDevice { }

/// <summary>The diving task's device.</summary>
public class DivingDevice : TaskDevice { }

/// <summary>The eterometer task's device.</summary>
public class EterometerDevice : TaskDevice { }

/// <summary>The morphogen task's device.</summary>
public class MorphogenDevice : TaskDevice { }

/// <summary>The oxygen consumption task's device.</summary>
public class OxygenConsumptionDevice : TaskDevice { }

/// <summary>The plant structuring task's device.</summary>
public class PlantStructuringDevice : TaskDevice { }
