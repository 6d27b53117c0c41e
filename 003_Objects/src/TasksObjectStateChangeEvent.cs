using UnityEngine;

/// <summary>An object of a task changed state (a dirt collected...): the object, its kind, its new state and the task stage.</summary>
public class TasksObjectStateChangeEvent
{
    public readonly GameObject target;
    public readonly string objectType;
    public readonly string state;
    public readonly string stage;

    public TasksObjectStateChangeEvent(GameObject target, string objectType, string state, string stage)
    {
        this.target = target;
        this.objectType = objectType;
        this.state = state;
        this.stage = stage;
    }
}
