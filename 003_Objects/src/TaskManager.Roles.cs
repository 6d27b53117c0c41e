using System.Collections.Generic;
using UnityEngine;

public partial class TaskManager
{
    /// <summary>Every task of type T on the map.</summary>
    public static List<T> GetAllTasks<T>() where T : Component => new List<T>(Object.FindObjectsOfType<T>());
}
